/*
 * Extends ImageQueryMarshal with three enumerations for color type, gamut and rendering intent.
 * Its constructor sets the namespace name and creates a logger under that name, and its disposal
 * passes the caller's disposing flag through to the base class.
 */
using Almeto.Framework.Public;

namespace Almeto.Drones.ImagingMarshalling
{
	public class ImageAnalysisQueryMarshal : ImageQueryMarshal
	{
		#region Enumerations Analogous in Native and Managed
		public enum ColorType
		{
			BLACK_AND_WHITE = 0,
			GRAYSCALE = 1,
			COLOR = 2,		
		};
        public enum Gamut 
        {
	        SMALL = 0, 
            LARGE = 1,
        };
        public enum Intent 
        {
	        TEXT_AND_GRAPHICS = 0,
	        MIXED = 1,
	        PHOTO = 2 
        };
		#endregion

		/// <summary>
		/// Default Constructor
		/// </summary>
		public ImageAnalysisQueryMarshal():base()
		{
			tsName_ ="Almeto.Drones.ImagingMarshalling";
			log_ = FrameworkLogger.Create(tsName_,"ImageQueryMarshal");
		}

		#region Dispose
		/// <summary>
		/// Protected Virtual Dispose method
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Both branches pass the caller's flag unchanged to the base, so the base class
			// decides what to release in each case.
			if( disposing )
			{
				base.Dispose(true);
				return;
			}
			base.Dispose(false);	
		}
		#endregion
	}
}
