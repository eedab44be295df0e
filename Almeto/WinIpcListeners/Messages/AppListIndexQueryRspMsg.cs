using System;

using Almeto.Framework.Public;

namespace Almeto.WinIpcListeners.Messages
{
	// Summary:
	//     Represents a message with information about a specific application
	public class AppListIndexQueryRspMsg
	{
		private GenericMessage msg_;
		
		public class Key {
			public const string Id = "MSG_APP_LIST_INDEX_QUERY_RSP";
			public const string UniqueId = "UNIQUE_ID";
			public const string IndexId = "INDEX_ID";
			public const string DestinationId = "DESTINATION_ID";
			public const string ApplicationId = "APPLICATION_ID";
			public const string ReturnCodeID = "RETURNCODE_ID";
		}
		public class MyDestinations {
			public const string App = "to_application";
			public const string Almeto = "to_almeto";
			public const string Email = "to_email";
			public const string Fax = "to_fax";
			public const string File = "to_file";
			public const string Word = "to_word_app";
		}
		public const string Success = "ALMETO_SUCCESS";
		public const string InvalidParam = "ALMETO_INVALID_PARAM";
		public const string Fail = "ALMETO_FAIL";


		// Summary:
		//     Initializes a new instance with the specified values.
		//
		// Parameters:
		//   index:
		//     The index of the application in the synoptic applist
		//
		//   destination:
		//     The name of the device the application wishes to be the source for
		//
		//   application:
		//     Friendly name of the application
		//
		//   returnCode:
		//     State of the operation (use ALMETO_SUCCESS or ALMETO_FAIL)
		//
		//   uniqueId:
		//     String provided by  requester to track unique response
		public AppListIndexQueryRspMsg(long index, string destination, string application, string retCode, string uniqueId)
		{
			this.msg_ = new GenericMessage ("MSG_APP_LIST_INDEX_QUERY_RSP");
			this.msg_.Set("INDEX_ID", index);
			// Destination must be one of MyDestinations, compared case-sensitively; only
			// to_application needs an application name.
			switch (destination)
			{
				case MyDestinations.App:{
							// A non-empty application name is required only for to_application;
							// for other destinations the argument is ignored.
							if (application == null || String.Empty == application)
								throw new Exception("Invalid application in AppListIndexQueryRspMsg c'tor");
							this.msg_.Set("APPLICATION_ID", application);
							break;}
				case MyDestinations.Almeto:break;
				case MyDestinations.Email:break;
				case MyDestinations.Fax:break;
				case MyDestinations.File:break;
				case MyDestinations.Word:break;
				default:throw new Exception("Invalid destination in AppListIndexQueryRspMsg c'tor");}
				// Stored only after the switch accepts it, so an invalid destination leaves
				// nothing set.
				this.msg_.Set("DESTINATION_ID", destination);
				// Make sure the given Id is one of our supported Synoptic server return codes
				
				switch (retCode)
				{
					case Success: break;
					case InvalidParam: break;
					case Fail: break;
					default: throw new Exception("Invalid return code in AppListIndexQueryRspMsg c'tor");
					}
					this.msg_.Set("RETURNCODE_ID", retCode);
					// An empty uniqueId is allowed; only null is rejected.
					if (uniqueId == null)
						throw new Exception("UnqiueId is null");
					this.msg_.Set("UNIQUE_ID", uniqueId);
		}

		public AppListIndexQueryRspMsg(GenericMessage msg)
		{
			Validate(msg);
			this.msg_ = msg;
		}

		public static implicit operator GenericMessage(AppListIndexQueryRspMsg msg)
		{
			return msg.msg_;
		}

		public string Id {
			get { return this.msg_.Id; }
		}
		
		// Summary:
		//     Gets or sets a UNIQUE_ID that the Almeto GUI will use when sending a response
		//     to a SynopticRequestMsg. The Almeto GUI will take this UNIQUE_ID
		//     and place it in the response as typically the SynopticResponse messages
		//     are traveling from the GUI back to Synoptic so they utilize the destination_node
		//     and origination nodes a little differently
		public string UniqueId {
			get { return (string)this.msg_.Get("UNIQUE_ID", string.Empty); }
			set { this.msg_.Set("UNIQUE_ID", value); }
		}

		// Summary:
		//     Get The index of the application in the synoptic applist
		public long Index {
			// Throws if INDEX_ID is missing or not boxed as long.
			get { return (long)this.msg_.Get("INDEX_ID"); }
			set { this.msg_.Set("INDEX_ID", value); }
		}

		// Summary:
		//     Gets the name of the device the application wishes
		//     to be the source for
		public string Destination {
			get { return (string)this.msg_.Get("DESTINATION_ID"); }
		}

		// Summary:
		//     Gets the friendly application name
		public string Application {
			// Returns null when the destination is not to_application, since the name is only
			// stored for that case.
			get { return (string)this.msg_.Get("APPLICATION_ID"); }
		}



		// Summary:
		//     Gets the Return Code as given by the Synoptic server
		public string ReturnCode {
			get { return (string)this.msg_.Get("RETURNCODE_ID"); }
		}
		

		private void Validate(GenericMessage msg)
		{
			MustEqual(msg.Id, AppListIndexQueryRspMsg.Key.Id, "Incorrect message ID (expected MSG_APP_LIST_INDEX_QUERY_RSP but found " + msg.Id + ")");  
			
			// Unlike the request message, a negative index is not rejected here.
			object appindex = msg.Get("INDEX_ID");
			if (appindex == null)
				throw new Exception("ERROR - app index was not specified");

			if (appindex is long == false)
				throw new Exception("ERROR\t- app index\tis not of type 'long'");

			string destination = (string)msg.Get("DESTINATION_ID");
			// Rejects null and empty before the switch, so the switch never sees null.
			MustBeSpecified(destination, "Destination");
			
			switch (destination) {
				case MyDestinations.App:
				{
					string application = (string)msg.Get("APPLICATION_ID");
					MustBeSpecified(application, "Application");
					break;
				}
				case MyDestinations.Almeto:break;
				case MyDestinations.Email:break;
				case MyDestinations.Fax:break;
				case MyDestinations.File:break;
				case MyDestinations.Word:break;
				default: throw new Exception("Invalid destination in AppListIndexQueryRspMsg c'tor");
			}
			// A missing RETURNCODE_ID reads as null and falls to the default case, which throws.
			string returnCode = (string)msg.Get("RETURNCODE_ID");
			switch (returnCode) {
				case Success: break;
				case InvalidParam: break;
				case Fail: break;
				default:throw new Exception("Invalid return code in AppListIndexQueryRspMsg c'tor");
			}
			
			
		}

		private void MustEqual(string a, string b, string errorMessage)
		{
			if ((a == null) ^ (b == null)) throw new Exception(errorMessage);
			if (!a.Equals(b)) throw new Exception(errorMessage);
		}

		private void MustBeSpecified(string check, string error)
		{
			if (check == null)
				throw new Exception("ERROR - "+error+"not specified");

			if (string.Empty == check)
				throw new Exception("ERROR - "+error+"is invalid (is empty string)");
		}

	}
}
