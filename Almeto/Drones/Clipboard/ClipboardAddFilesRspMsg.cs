/*
 * Wraps a GenericMessage with id MSG_CLIPBOARD_ADD_FILES_RSP that answers an add-files request,
 * carrying the same unique id, operation and name list plus a return code. The parameterless
 * constructor builds an empty response to fill through the setters. The other constructor
 * validates an incoming one. The implicit cast returns the wrapped message itself.
 */
using System.Collections;
using System.Collections.Generic;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	public class ClipboardAddFilesRspMsg : BaseMsg
	{
		#region Key
		
		public class Key
		{
			public const string Id = "MSG_CLIPBOARD_ADD_FILES_RSP" ;
			public const string UniqueId = "UNIQUE_ID";
			public const string Operation = "OPERATION";
			public const string CutTo = "CUT_TO" ;
			public const string CopyTo = "COPY_TO" ;
			public const string NameList = "NAME_LIST" ;
			public const string ReturnCode = "RETURN_CODE";
		}

		#endregion

		#region Constructors

		public ClipboardAddFilesRspMsg( )
		{
			msg_ = new GenericMessage("MSG_CLIPBOARD_ADD_FILES_RSP");
		}

		public ClipboardAddFilesRspMsg( GenericMessage msg )
		{
			Validate( msg );
			msg_ = msg;
		}

		/// <summary>
		/// Unlike the request, any non-empty operation string passes here, and the return code is
		/// not checked at all.
		/// </summary>
		private void Validate( GenericMessage msg )
		{
			MustEqual(msg.Id, "MSG_CLIPBOARD_ADD_FILES_RSP", "Incorrect Message Id. (expected MSG_CLIPBOARD_ADD_FILES_RSP But received " + msg.Id);
			MustBeSpecified(msg.Get("OPERATION") as string, "Operation param must be specified");
			MustContainElements(msg.Get("NAME_LIST") as ICollection, "List is empty. Should send a valid list");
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
			get{ return msg_.Get("UNIQUE_ID") as string; }
			set { msg_.Set( "UNIQUE_ID", value );	}
		}

		public string Operation
		{
			// Returned exactly as stored, with no upper-casing, so "copy_to" stays lower case.
			get{ return msg_.Get("OPERATION") as string; }
			set { msg_.Set( "OPERATION", value );	}
		}
	
		public ArrayList NameList
		{
			get { return msg_.Get("NAME_LIST") as ArrayList; }
			set	{ msg_.Set( "NAME_LIST", value ); }
		}

		public string ReturnCode
		{
			// Null when the response carries no return code, since Validate does not require one.
			get { return msg_.Get("RETURN_CODE") as string; }
			set	{ msg_.Set( "RETURN_CODE", value ); }
		}

		#endregion
		#region ImplicitPublicMembers
		public static implicit operator GenericMessage( ClipboardAddFilesRspMsg msg )
		{
			return msg.msg_;
		}
		#endregion
	}
}
