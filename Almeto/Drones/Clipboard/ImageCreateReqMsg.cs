/*
 * Wraps a GenericMessage with id MSG_IMAGE_CREATE_REQ, which asks for an image to be made from a
 * file. Validate requires the right id and a non-null SOURCE_TYPE, and it runs both when an
 * incoming message is wrapped and on every implicit cast back. So a new ImageCreateReqMsg cast to
 * GenericMessage before SourceType is set throws.
 */
using System;
using Almeto.Framework.Public;
using System.Drawing;

namespace Almeto.Drones.Clipboard
{
	
	public class ImageCreateReqMsg
	{
		#region Key
		public class Key
		{
			/// <summary>
			/// Static fields rather than constants, so assigning one at run time changes the key
			/// for every instance.
			/// </summary>
			public static string Id = "MSG_IMAGE_CREATE_REQ";
			public static string UniqueId = "UNIQUE_ID";
			public static string FileName = "FILE_NAME";
			public static string SourceType = "SOURCE_TYPE";
			/// <summary>
			/// No property here reads or writes this key.
			/// </summary>
			public static string DotNetImage = "NET_IMAGE";
			public static string Thumbnail = "THUMBNAIL";
		}
		#endregion

		#region Data Members
		private GenericMessage msg;
		#endregion

		#region Constructors
			
		public ImageCreateReqMsg( )
		{
			msg = new GenericMessage( ImageCreateReqMsg.Key.Id );
		}
	
		public ImageCreateReqMsg( GenericMessage msg )
		{
			Validate( msg );
			this.msg = msg;
		}

		public static implicit operator GenericMessage( ImageCreateReqMsg msg )
		{
			Validate( msg.msg );
			return msg.msg;
		}
	
		#endregion

		#region Public Properties
		public string Id
		{
			get { return msg.Id; }
		}

		public string SourceType
		{
			// Null when absent; a stored non-string value makes the cast throw.
			get { return (string)msg.Get(ImageCreateReqMsg.Key.SourceType); }
			set { msg.Set(ImageCreateReqMsg.Key.SourceType, value); }
		}

		public string UniqueId
		{
			get 
			{
				// An absent unique id reads as the empty string.
				return (string)msg.Get(ImageCreateReqMsg.Key.UniqueId, "");
			}
			set { msg.Set( Key.UniqueId, value ); }
		}

		public string FileName
		{
			get { return (string)msg.Get(ImageCreateReqMsg.Key.FileName); }
			set { msg.Set( Key.FileName, value ); }
		}
	
		public Image Thumbnail
		{
			// Cast to System.Drawing.Image; null when no thumbnail was set.
			get { return (Image)msg.Get(ImageCreateReqMsg.Key.Thumbnail); }
			set { msg.Set( Key.Thumbnail, value); }
		}
		#endregion
		#region Private Static Methods
		private static void Validate( GenericMessage msg )
		{
			MustEqual(msg.Id, ImageCreateReqMsg.Key.Id, "Incorrect message ID (expected " + ImageCreateReqMsg.Key.Id + " but found " + msg.Id + ")");
			MustBeSpecified(msg.Get(ImageCreateReqMsg.Key.SourceType), "When creating an image, the source type must be specified");
		}
		
		/// <summary>
		/// Only null is rejected, so an empty source type still passes.
		/// </summary>
		private static void MustBeSpecified(object input, string errorMessage)
		{
			if(input == null)
				throw new Exception(errorMessage);
		}

		private static void MustEqual(string a, string b, string errorMessage)
		{
			if(a == null || b == null || !a.Equals(b))
				throw new Exception(errorMessage);
		}
		#endregion


	}
}
