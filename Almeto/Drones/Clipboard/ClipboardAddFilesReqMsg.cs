/*
 * Wraps a GenericMessage with id MSG_CLIPBOARD_ADD_FILES_REQ, which asks for a list of files to be
 * put on the clipboard for a copy or a cut. The parameterless constructor starts an empty message
 * for a sender to fill through the properties. The other constructor first runs Validate on an
 * incoming message, which checks the id, a non-empty operation and a non-empty name list. The
 * operation must also be COPY_TO or CUT_TO, matched without regard to case. The implicit cast
 * hands back the wrapped message without checking it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Almeto.Framework.Public;

namespace Almeto.Drones.Clipboard
{
	public class ClipboardAddFilesReqMsg : BaseMsg
	{

		#region Key
		public class Key
		{
			public const string Id = "MSG_CLIPBOARD_ADD_FILES_REQ" ;
			public const string UniqueId = "UNIQUE_ID";
			public const string Operation = "OPERATION";
			public const string CutTo = "CUT_TO" ;
			public const string CopyTo = "COPY_TO" ;
			public const string NameList = "NAME_LIST" ;
		}
		#endregion
		#region Constructors
		public ClipboardAddFilesReqMsg( )
		{
			msg_ = new GenericMessage("MSG_CLIPBOARD_ADD_FILES_REQ");
		}

		public ClipboardAddFilesReqMsg( GenericMessage msg )
		{
			Validate( msg );
			msg_ = msg;
		}
		#endregion
		#region Private Methods
		
		private void Validate( GenericMessage msg )
		{
			MustEqual(msg.Id, "MSG_CLIPBOARD_ADD_FILES_REQ", "Incorrect Message Id. (expected MSG_CLIPBOARD_ADD_FILES_REQ But received " + msg.Id);
			MustBeSpecified(msg.Get("OPERATION") as string, "Operation param must be specified");
			MustContainElements(msg.Get("NAME_LIST") as ICollection, "List is empty. Should send a valid list");
			// Runs after the presence check, so an operation here is known to be a non-empty
			// string.
			MustContainValidOperationType(msg);
		}

		private void MustContainValidOperationType(GenericMessage msg)
		{
			string operation = msg.Get("OPERATION", string.Empty) as string;
			// Upper-casing makes the match case-insensitive, so "cut_to" passes as CUT_TO while
			// "move" throws.
			switch(operation.ToUpperInvariant())
			{
				case Key.CopyTo:
				case Key.CutTo:
					break;
				default:
					throw new Exception("Invalid operation type. Valid operation type should be specified.");
			}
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
			get
			{
				string operation = msg_.Get("OPERATION") as string;
				// A message built with "copy_to" reads back as "COPY_TO"; an absent operation
				// stays null.
				return operation != null ? operation.ToUpperInvariant() : operation;
			}
			set { msg_.Set( "OPERATION", value );	}
		}
	
		public ArrayList NameList
		{
			// Validate accepts any ICollection, but this getter gives null for a stored collection
			// that is not an ArrayList.
			get { return msg_.Get("NAME_LIST") as ArrayList; }
			set	{ msg_.Set( "NAME_LIST", value ); }
		}
		#endregion
		#region ImplicitPublicMembers
		/// <summary>
		/// Returns the same message instance, so later setter calls on the wrapper show in it.
		/// </summary>
		public static implicit operator GenericMessage( ClipboardAddFilesReqMsg msg )
		{
			return msg.msg_;
		}

		#endregion
	}
}
