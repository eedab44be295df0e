/*
 * Maps integer return codes to description strings held in a per-instance Hashtable. The base
 * constructor registers codes 0 to 3. The derived constructor runs after it and adds codes 4 to 14
 * through AddReturnCode, logging its entry and exit. A lookup of an unregistered code yields an
 * empty string.
 */
using System;
using System.Collections;

namespace Almeto.Drones.ImagingMarshalling
{
	/// <summary>
	/// Maps return codes to their descriptions.
	/// </summary>
	public class ReturnCodes
	{
		/// <summary>
		/// These fields are static but not readonly, so the table holds whatever values they have
		/// when a constructor runs; later changes do not update existing tables.
		/// </summary>
		public static int OP_SUCCESS = 0;
		public static int OP_UNKNOWN_FAILURE = 1;
		public static int OP_UNMANAGED_OBJECT_CREATION_FAILURE = 2;
		public static int OP_MANAGED_OBJECT_CREATION_FAILURE = 3;

		/// <summary>
		/// Each instance has its own table, so codes added to one instance are not visible through
		/// another.
		/// </summary>
		private Hashtable retCodetab_;

		/// <summary>
		/// Default constructor
		/// </summary>
		public ReturnCodes()
		{
			retCodetab_ = new Hashtable();
			// Hashtable.Add throws on a duplicate key, so these four codes must stay distinct.
			retCodetab_.Add(OP_SUCCESS,"Code 0x0000:Operation Succeeded.");
			retCodetab_.Add(OP_UNKNOWN_FAILURE,"Code 0x0001: Operation failed for unknown reasons.");
			retCodetab_.Add(OP_UNMANAGED_OBJECT_CREATION_FAILURE,"Code 0x0002: An unmanaged object could not be instantiated.");
			retCodetab_.Add(OP_MANAGED_OBJECT_CREATION_FAILURE,"Code 0x0003: An managed object could not be instantiated.");
		}

		/// <summary>
		/// Helper fn to get the string corresponding to a return code
		/// </summary>
		public string GetReturnCodeString(int retCode)
		{
			// For example, 2 returns the unmanaged-creation text, while 99 was never added and
			// yields string.Empty.
			if(retCodetab_.ContainsKey(retCode))
				return (string)retCodetab_[retCode];

			return string.Empty;
		}

		/// <summary>
		/// Helper fn to add more return codes
		/// </summary>
		public bool AddReturnCode(int retCode, string retCodeDesc)
		{
			// Refuses a code already present, so existing text is never overwritten, and refuses
			// an empty description; a null description is not equal to string.Empty, so it passes
			// this check.
			if(!retCodetab_.ContainsKey(retCode) && retCodeDesc != string.Empty)
			{
				retCodetab_.Add(retCode,retCodeDesc);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Adds the imaging marshalling return codes to the base return codes.
	/// </summary>
	public class ImagingMarshallingRetCode : ReturnCodes
	{
		/// <summary>
		/// Numbering starts at 4, after the base codes 0 to 3, so the keys do not collide with
		/// them.
		/// </summary>
		public static int OP_IMAGE_LOAD_FAILURE = 4;
		public static int OP_IMAGE_EVENT_CREATE_FAILURE = 5;
		public static int OP_IMAGE_EVENT_APPLY_FAILURE = 6;
		public static int NULL_BITMAP_HANDLE = 7;
		public static int OP_IMAGE_QUERY_CREATE_FAILURE = 8;
		public static int OP_IMAGE_QUERY_APPLY_FAILURE = 9;
		public static int IMAGE_NOT_VALID = 10;
		public static int NULL_FILE_NAME = 11;
		public static int NULL_DIB_HANDLE = 12;
		public static int EMPTY_ARRAYLIST = 13;
		public static int IBB_DIB_APPEND_ERROR = 14;

		private Almeto.Framework.Public.FrameworkLogger msl_;
		private string tsName_;

		public ImagingMarshallingRetCode()
		{
			tsName_ = "Almeto.Drones.ImagingMarshalling";

			msl_ = Almeto.Framework.Public.FrameworkLogger.Create(tsName_,"ImagingMarshallingRetCode");
			msl_.LogEnter("ImagingMarshallingRetCode:Ctor");
			// The base constructor has already filled codes 0 to 3; each call here returns a bool
			// that is ignored, so a duplicate would be skipped without any notice.
			this.AddReturnCode(OP_IMAGE_LOAD_FAILURE,"Code 0x0004:Image could not be loaded.");
			this.AddReturnCode(OP_IMAGE_EVENT_CREATE_FAILURE,"Code 0x0005:EventCreate Operation failed.");
			this.AddReturnCode(OP_IMAGE_EVENT_APPLY_FAILURE,"Code 0x0006:Event Operation applied on the Image failed.");
			this.AddReturnCode(NULL_BITMAP_HANDLE,"Code 0x0007:Operation failed due to null bitmap handle.");
			this.AddReturnCode(OP_IMAGE_QUERY_CREATE_FAILURE,"Code 0x0008:Query Object could not be instantiated");
			this.AddReturnCode(OP_IMAGE_QUERY_APPLY_FAILURE,"Code 0x0009:Query Object could not be applied.");
			this.AddReturnCode(IMAGE_NOT_VALID,"Code 0x000A:Operation failed because of an invalid image.");
			this.AddReturnCode(NULL_FILE_NAME,"Code 0x000B:Operation failed because of a null file name.");
			this.AddReturnCode(NULL_DIB_HANDLE,"Code 0x000C:Operation failed because of a null DIB handle.");
			this.AddReturnCode(EMPTY_ARRAYLIST,"Code 0x000D:Operation failed because of empty arraylist.");
			this.AddReturnCode(IBB_DIB_APPEND_ERROR,"Code 0x000E:Dib could not be appended to the Image.");
			msl_.LogExit("ImagingMarshallingRetCode:Ctor");
		}
	}
}
