namespace PSI.Properties {
    
    
    /// <summary>
    /// The model's settings; the defaults are those of Settings.settings.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// False means the simulator plug-in is never loaded.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowSimulatorLoad {
            get {
                return ((bool)(this["AllowSimulatorLoad"]));
            }
        }
        
        /// <summary>
        /// File name of the simulator plug-in, in the application's base directory.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PsiSimulator.dll")]
        public string SimulatorName {
            get {
                return ((string)(this["SimulatorName"]));
            }
        }
        
        /// <summary>
        /// Milliseconds an update waits for the data set's update permission.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int DefaultWaitTime {
            get {
                return ((int)(this["DefaultWaitTime"]));
            }
        }
    }
}
