namespace Almeto.Drones.Common.Messages
{
	using System;
	using System.Text;
	using Almeto.Framework.Public;

	/// <summary>
	/// Summary description for ImageMgrImageSetInfoMsg.
	/// </summary>
	public class ImageMgrImageSetInfoMsg
	{
		public class Key
		{
			public const string Id              = "MSG_IMAGE_MGR_IMAGE_SET_INFO";
			
			public const string UniqueId        = "UNIQUE_ID";
			public const string IsFromScanner     = "IS_FROM_SCANNER";
			public const string DeleteOnDispose   = "DELETE_ON_DISPOSE";
			public const string FileName        = "FILE_NAME";
		};

		private GenericMessage msg_;

		/// <summary>
		/// C'tor for new messages to be sent
		/// </summary>
		public ImageMgrImageSetInfoMsg(string uniqueId, string fileName, bool deleteOnDispose, bool isFromScanner)
		{
			this.msg_ = new GenericMessage(Key.Id);
         UniqueId = uniqueId;
			FileName = fileName;
			DeleteOnDispose = deleteOnDispose;
			IsFromScanner = isFromScanner;
			// Validation runs after all four fields are set, so a null fileName throws here from
			// the constructor.
			Validate();
		}


		/// <summary>
		/// C'tor for a new message whose values are set one by one; not from a scanner unless set.
		/// </summary>
		public ImageMgrImageSetInfoMsg()
		{
			this.msg_ = new GenericMessage(Key.Id);
			IsFromScanner = false;
		}


		/// <summary>
		/// C'tor to create a message from a previously validated message.
		/// </summary>
		public ImageMgrImageSetInfoMsg(GenericMessage msg)
		{
			// The message is kept before validating; if validation throws, the half-built object
			// is simply discarded.
			msg_ = msg;
			Validate();
		}


      public bool IsFromScanner
      {
		   // Any non-bool stored value reads as false instead of throwing.
		   get { object o = msg_.Get(Key.IsFromScanner, false); return o is bool && Convert.ToBoolean(o);  }
		   set { msg_.Set(Key.IsFromScanner, value); }
      }


		public bool DeleteOnDispose
		{
			get { object o = msg_.Get(Key.DeleteOnDispose, false); return o is bool && Convert.ToBoolean(o);  }
			set { msg_.Set(Key.DeleteOnDispose, value); }
		}


      public string FileName
		{
			// A non-string value reads as an empty string rather than failing a cast.
			get { string result = msg_.Get(Key.FileName, string.Empty) as string;  return (result == null) ? string.Empty : result;  }
			set { msg_.Set(Key.FileName, value); }
		}


		/// <summary>
		/// ID of the associated scan event
		/// </summary>
      public string UniqueId
      {
			get { string result = msg_.Get(Key.UniqueId, string.Empty) as string;  return (result == null) ? string.Empty : result;  }
			set { msg_.Set(Key.UniqueId, value); }
      }


      //=================== 
		/// <summary>
		/// Operator overload
		/// </summary>
		public static implicit operator GenericMessage(ImageMgrImageSetInfoMsg msg)
		{
			return msg.msg_;
		}


      //=================== 
		/// <summary>
		/// Validate the message contents: throws an exception if something is not quite right
		/// </summary>
		private void Validate()
		{
			this.MustEqual(this.msg_.Id, Key.Id, "Incorrect message ID expected " + Key.Id + " but actual ID = " + this.msg_.Id);
			// The literal "string" and false serve only as type samples: FileName must be a string
			// and IsFromScanner a bool.
			this.MustBeSpecified(msg_.Get(Key.FileName), "string", Key.FileName);
			this.MustBeSpecified(msg_.Get(Key.IsFromScanner), false, Key.IsFromScanner);
			// UniqueId and DeleteOnDispose are optional; the defaults passed in supply the right
			// type when they are absent.
			this.MustBeCorrectType(msg_.Get(Key.UniqueId, string.Empty), "string", Key.UniqueId);
			this.MustBeCorrectType(msg_.Get(Key.DeleteOnDispose, false), false, Key.DeleteOnDispose);
		}

      private void MustBeSpecified(object input, object minValue, string name)
      {
         if (input == null)
            throw new Exception(name+" not specified (null)");
         MustBeCorrectType(input, minValue, name);
      }

      private void MustBeCorrectType(object input, object expected, string name)
      {
         // Exact runtime type match is required, so a subclass or a boxed int for a bool is
         // rejected.
         if ( input.GetType() != expected.GetType() )
         {
            var sb = new StringBuilder( name);
            sb.AppendFormat(" is incorrect type.\n Expected: '{0}' actual: '{1}'", expected.GetType(), input.GetType());
            throw new Exception( sb.ToString());
         }

      }
      
      
      private void MustEqual(string a, string b, string errorMessage)
      {
         if (((a == null) ^ (b == null))
                ||
             ((a != null) && (b != null) && !a.Equals(b)))
            throw new Exception( errorMessage);
      }
   }
}
