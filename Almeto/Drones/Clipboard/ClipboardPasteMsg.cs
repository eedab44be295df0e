/*
 * Wraps a GenericMessage with id MSG_CLIPBOARD_PASTE, which asks to paste clipboard content into a
 * target directory. It carries options, a unique id, a delete-on-dispose flag and a file-type
 * filter. Only the id is checked when an incoming message is wrapped, so every other field may be
 * absent and the getters supply the fallbacks.
 */
using System;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	public class ClipboardPasteMsg : BaseMsg
	{
		#region Key
		public class Key
		{
			public const string Id		= "MSG_CLIPBOARD_PASTE";
			public const string UniqueId = "UNIQUE_ID";
			public const string Options = "OPTIONS";
			public const string TargetDirectory = "TARGET_DIRECTORY";
			public const string DeleteOnDispose = "DELETE_ON_DISPOSE";
			public const string FileTypesFilter = "FILE_TYPES_FILTER";
		}
		#endregion

		#region Constructors
		public ClipboardPasteMsg( )
		{
			msg_ = new GenericMessage( "MSG_CLIPBOARD_PASTE" );				
		}

		public ClipboardPasteMsg( GenericMessage msg )
		{
			// Null is rejected here because Validate reads msg.Id and would otherwise fail with a
			// less helpful error.
			if( msg == null)
				throw new Exception("request sent is null.");
			Validate(msg);
			msg_ = msg;
		}

		#endregion
		#region Private Methods
		private void Validate( GenericMessage msg )
		{
			MustEqual(msg.Id, "MSG_CLIPBOARD_PASTE", "Incorrect Message Id. (expected MSG_CLIPBOARD_PASTE But received " + msg.Id);
		}
		#endregion
		#region Public Properties
		public string Id
		{
			// Returns the id of the wrapped message.
			get{ return msg_.Id; }
		}

		public string UniqueId
		{
			get { return msg_.Get("UNIQUE_ID") as string; }
			set	{ msg_.Set( "UNIQUE_ID", value );	}
		}
		public string Options
		{
			get { return msg_.Get("OPTIONS") as string; }
			set	{ msg_.Set( "OPTIONS", value );	}
		}

		public string TargetDirectory
		{
			get { return msg_.Get("TARGET_DIRECTORY") as string; }
			set	{ msg_.Set( "TARGET_DIRECTORY", value );	}
		}

		public Boolean DeleteOnDispose
		{
			// Reads false when the flag is absent, but a stored value that is not a Boolean makes
			// the cast throw.
			get { return (Boolean)msg_.Get(Key.DeleteOnDispose, false); }
			set	{ msg_.Set( Key.DeleteOnDispose, value );}
		}

		public string FileTypesFilter
		{
			get 
			{ 
				// The as cast turns a non-string value into null, and the check below maps that to
				// empty, so this getter never returns null.
				string fileTypesFilter = msg_.Get(Key.FileTypesFilter, string.Empty ) as string;
				if(fileTypesFilter == null)
				{
					return String.Empty;
				}
				return fileTypesFilter;
			}
			set	{ msg_.Set( Key.FileTypesFilter, value );}
		}

		#endregion
		#region MsgImpPublicOperations

		/// <summary>
		/// Hands out the same message instance, so setter changes show in what the caller sends.
		/// </summary>
		public static implicit operator GenericMessage( ClipboardPasteMsg msg )
		{
			return msg.msg_;
		}
		
		#endregion
	}
}
