using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PSI;

namespace PsiExample
{
    /// <summary>
    /// Starts the data model on the driver stand-in with the data file given, lists the system,
    /// renames the first volume and shows the request the driver received.
    /// Usage: PsiExample.exe &lt;data file&gt; &lt;new volume name&gt;
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: PsiExample.exe <data file> <new volume name>");
                // Exit code 2 means a wrong argument count; a completed run returns 0.
                return 2;
            }
            // A relative path is made absolute here, against the current directory.
            Environment.SetEnvironmentVariable("PSIDATA_SYSTEM", Path.GetFullPath(args[0]));

            using (var model = PsiSystemDataModel.Start())
            {
                foreach (var controller in model.ControllerCollection)
                    Console.WriteLine("Controller {0}: {1}", controller.Controller, controller.ControllerType);
                foreach (var array in model.ArrayCollection)
                    Console.WriteLine("Array {0}: {1}", array.Array, array.ArrayState);
                foreach (var disk in model.DiskCollection)
                    Console.WriteLine("Disk {0}: {1}, {2}", disk.DeviceID, disk.State, disk.Usage);
                foreach (var volume in model.VolumeCollection)
                    Console.WriteLine("Volume {0}: {1}, {2} bytes", volume.Volume, volume.State, volume.TotalSize);

                var rename = VolumeRenameAction.Create();
                // First throws InvalidOperationException when the model has no volumes, and that
                // exception is not caught below.
                rename.Volume = model.VolumeCollection.First();
                rename.NewName = args[1];
                try
                {
                    Console.WriteLine("Rename {0} to {1}: {2}", rename.Volume.Volume, rename.NewName, PsiSystemDataModel.ProcessAction(rename));
                    foreach (var request in PsiData.PsiDataSource.Requests)
                        Console.WriteLine("Driver request: {0}", string.Join(", ", request.Select(entry => entry.Key + "=" + entry.Value)));
                }
                catch (PsiActionValidationException validationError)
                {
                    // Only validation refusals are caught; any other exception leaves Main.
                    Console.WriteLine("Rename refused: {0}", validationError.Message);
                }
            }
            return 0;
        }
    }
}
