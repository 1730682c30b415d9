/*
 * Builds the request that changes a RAID array's write cache. The caller sets Array and
 * EnableCache on an instance from Create, and ToDictionary runs Validate before emitting name,
 * array and enable entries. Validate stops at the first of these problems it finds: a missing
 * array, a detached array, an array that is not Stable, or an unset EnableCache.
 */
using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// ArraySetWriteCacheStateAction - Action to set the write cache state of a volume array
	/// Attributes:  array, enable, name
	/// </summary>
	public class ArraySetWriteCacheStateAction : PsiAction
	{
		private ArraySetWriteCacheStateAction() : base(UpdateReasonDomain.ArraySetWriteCacheState)
		{
		}
		
		public ArrayData Array {get; set;}
		
		/// <summary>
		/// Nullable so that "not set" is told apart from false; Validate refuses null.
		/// </summary>
		public bool? EnableCache {get;set;}
		
		/// <summary>
		/// Create / Initialize ArraySetWriteCacheStateAction
		/// </summary>
		public static ArraySetWriteCacheStateAction Create()
		{
			return new ArraySetWriteCacheStateAction();
		}
		
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

			// Serialization throws the validation exception rather than producing a partial
			// request.
			if (!Validate(out actionException))
			{
				throw actionException;
			}

			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("name", Enum.GetName(Action.GetType(), Action));

			if (Array != null)
			{
				dict.Add("array", Array.ArrayID);
			}
			
			if (EnableCache.HasValue==true)
			{
				dict.Add("enable", EnableCache.Value);
			}

			return dict;
		}
		
		public override bool Validate(out PsiActionValidationException validationError)
		{
			if (Array == null)
			{
				validationError = new PsiActionValidationException(Action, "Array");
				return false;
			}
			
			if (Array.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "Array", "ArrayData object is detached");
				return false;
			}

            // Only the Stable state passes; every other array state is refused.
            if (Array.ArrayState != ArrayStateDomain.Stable)
			{
				validationError = new PsiActionValidationException(Action, "Array", String.Format(
					"A disk cannot be added to RAID Array \"{0}\" because the array is not stable", Array.Array));
				return false;
			}
			
			if (EnableCache.HasValue==false)
			{
				validationError = new PsiActionValidationException(Action, "EnableCache", "Required parameter 'EnableCache' has not been set");
				return false;
			}

			// On success the out value is still a non-null exception holding only Action, so
			// callers must read the bool.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
