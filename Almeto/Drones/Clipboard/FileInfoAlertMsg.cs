/*
 * Wraps a GenericMessage with id MSG_FILE_INFO_ALERT, which reports the outcome and progress of a
 * file operation. It carries a return code, source and target file lists, a unique id and a
 * progress percentage. The class does not derive from BaseMsg, so it keeps its own message field
 * and its own static check helpers. The id is checked both when an incoming message is wrapped and
 * again on every implicit cast back to GenericMessage. The many string constants are the codes a
 * sender can place in RETURN_CODE, split into general outcomes and codes for copy, cut and delete.
 */
using System;
using System.Collections;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	public class FileInfoAlertMsg
	{
		#region Key

		public class Key
		{
			public const string Id			= "MSG_FILE_INFO_ALERT";
			public const string RetCode		= "RETURN_CODE";
			public const string File_List	= "FILE_LIST";
			public const string UniqueId	= "UNIQUE_ID";
			public const string ProgressPercentage	= "PROGRESS_PERCENTAGE";
			public const string Target_File_List = "TARGET_FILE_LIST";
		}
		#endregion

		#region Constants
		/// <summary>
		/// General outcome codes, several named after the .NET exception that led to them.
		/// </summary>
		public const string Success				= "ALMETO_SUCCESS";
		public const string UserCancel			= "ALMETO_USER_CANCEL";
		public const string InvalidParam		= "ALMETO_INVALID_PARAM";
		public const string FileNotFoundException = "ALMETO_FILE_NOT_FOUND_EXCEPTION";
		public const string PathTooLongException = "ALMETO_PATH_TOO_LONG_EXCEPTION";
		public const string IOException = "ALMETO_IO_EXCEPTION";
		public const string ArgumentException = "ALMETO_ARGUMENT_EXCEPTION";
		public const string ArgumentNullException = "ALMETO_ARGUMENT_NULL_EXCEPTION";
		public const string SecurityException = "ALMETO_SECURITY_EXCEPTION";
		public const string NotSupportedException = "ALMETO_NOT_SUPPORTED_EXCEPTION";
		public const string NullReferenceException = "ALMETO_NULL_REFERENCE_EXCEPTION";
		public const string UnhandledException = "ALMETO_UNHANDLED_EXCEPTION";
		public const string DirectoryNotFoundException = "ALMETO_DIRECTORY_NOT_FOUND_EXCEPTION";

		public const string UnauthorizedAccessException = "ALMETO_UNAUTHORIZED_ACCESS_EXCEPTION";

		#endregion

		#region File Modify Related Return Codes
		// return codes for copy/cut/delete operations
		public const string InternalError = "ALMETO_INTERNAL_ERROR";
		public const string PermissionDenied = "ALMETO_FILE_MODIFY_SET_ATTRIBUTES_PERMISSION_DENIED";
		public const string FileNotFound = "ALMETO_FILE_MODIFY_FILE_NOT_FOUND";


		public const string SourceFileDoesNotExist = "ALMETO_FILE_MODIFY_SOURCE_FILE_DOES_NOT_EXIST";
		public const string SourceDirectoryDoesNotExist = "ALMETO_FILE_MODIFY_SOURCE_DIRECTORY_DOES_NOT_EXIST";

		public const string TargetAlreadyExists = "ALMETO_FILE_MODIFY_TARGET_EXISTS";
		public const string DirectoryAlreadyExists = "ALMETO_FILE_MODIFY_DIRECTORY_ALREADY_EXISTS";
		/// <summary>
		/// Same value as UserCancel, so a cancel code compares equal to either constant.
		/// </summary>
		public const string OperationCancelledByUser = "ALMETO_USER_CANCEL";
		public const string TargetDirectoryDoesNotExist = "ALMETO_FILE_MODIFY_TARGET_DIRECTORY_DOES_NOT_EXIST";
		public const string Failure = "ALMETO_FILE_MODIFY_FAILURE";
		public const string DirectoryCreatePermissionDenied = "ALMETO_DIR_CREATE_PERMISSION_DENIED";
		public const string OpInProgress = "ALMETO_OP_INPROGRESS";
		public const string DirectoryNotFound = "ALMETO_FILE_MODIFY_DIRECTORY_NOT_FOUND";
		public const string InValidMessage = "ALMETO_FILE_MODIFY_INVALID_MSG";

		public const string SourceTargetsDoNotMatch = "ALMETO_FILE_MODIFY_SOURCE_TARGET_PATHS_DO_NOT_MATCH";

		#endregion

		#region Data Members
		/// <summary>
		/// Held directly because this class has no base message class.
		/// </summary>
		private GenericMessage msg_;
		#endregion

		#region Constructors
			
		public FileInfoAlertMsg( )
		{
			msg_ = new GenericMessage( FileInfoAlertMsg.Key.Id );
		}
	
		public FileInfoAlertMsg( GenericMessage msg )
		{
			Validate( msg );
			msg_ = msg;
		}

		/// <summary>
		/// Checks the id again before handing out the same message instance, and throws if it does
		/// not match.
		/// </summary>
		public static implicit operator GenericMessage( FileInfoAlertMsg msg )
		{
			Validate( msg.msg_ );
			return msg.msg_;
		}
	
		#endregion
		#region Private Methods
		
		private static void Validate( GenericMessage msg )
		{
			// string.Equals is ordinal and case-sensitive, so "msg_file_info_alert" fails; a null
			// id fails too.
			MustEqual(msg.Id, FileInfoAlertMsg.Key.Id, "Incorrect message ID (expected " + FileInfoAlertMsg.Key.Id + " but found " + msg.Id);
		}

		/// <summary>
		/// Null and the empty string are both rejected alike.
		/// </summary>
		private static void MustBeSpecified(string input, string errorMessage)
		{
			if(input == null || input.Length == 0)
				throw new Exception(errorMessage);
		}

		private static void MustEqual(string a, string b, string errorMessage)
		{
			// A null on either side throws, even when both are null.
			if(a == null || b == null || !a.Equals(b))
				throw new Exception(errorMessage);
		}

		#endregion
	
		#region Public Properties
		public string Id
		{
			get { return msg_.Id; }
		}
	
		public string RetCode
		{
			// Null when no code is set; a stored non-string value makes the cast throw.
			get { return (string)msg_.Get(FileInfoAlertMsg.Key.RetCode); }
			set { msg_.Set( FileInfoAlertMsg.Key.RetCode, value ); }
		}
		/// <summary>
		/// Gets or sets FileList.
		/// Note: When adding strings to an ArrayList it will return that 
		/// object cast as an object so you need to cast it back to a 
		/// string. You would do it as follows:
		/// String s = (String) al[i];  //al is the ArrayList
		/// </summary>
		public ArrayList File_List
		{
			get 
			{ 
				// An absent list comes back as an empty ArrayList rather than null; a stored value
				// of another type still gives null through as.
				return this.msg_.Get(Key.File_List, new ArrayList() ) as ArrayList; 
			}
			set 
			{ 
				this.msg_.Set(Key.File_List,value);
			}
		}

		public ArrayList Target_File_List
		{
			get 
			{ 
				// Follows the same fallback as File_List.
				return this.msg_.Get(Key.Target_File_List, new ArrayList() ) as ArrayList; 
			}
			set 
			{ 
				this.msg_.Set(Key.Target_File_List,value);
			}
		}
		
		public string Unique_Id
		{
			get 
			{ 
				// Non-string or missing values both end up as the empty string below, so the
				// getter never returns null.
				string uniqueId = this.msg_.Get(FileInfoAlertMsg.
					Key.UniqueId, string.Empty ) as string;
				if(uniqueId == null)
					return string.Empty;
				return uniqueId;

			}
			set 
			{
				msg_.Set(FileInfoAlertMsg.Key.UniqueId, value);
			}
		}
		public int ProgressPercentage
		{
			get 
			{ 
				// Only a boxed Int32 is used: a stored long 50 reads as 0, and so does a missing
				// value.
				object percentage = this.msg_.Get(Key.ProgressPercentage , 0 );
				if( percentage is Int32 )
					return (Int32)percentage;
				
                return 0;
			}
			set 
			{ 
				this.msg_.Set(Key.ProgressPercentage,value);
			}
		}
		#endregion

	}

}
