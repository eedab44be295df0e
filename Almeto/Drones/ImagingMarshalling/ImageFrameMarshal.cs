/*
 * Wraps one native image frame built from a file name. The constructor allocates an ImageFrameLink
 * on NativeHeap, constructs it in place from the adapted name and exposes the raw pointer, and
 * Dispose releases resources through the standard disposable pattern.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Almeto.Framework.Public;

namespace Almeto.Drones.ImagingMarshalling
{
	public partial class ImageFrameMarshal : IDisposable
	{
		private unsafe ImageFrameLink* imgFrameLink_;
		private string fileName_;
		/// <summary>
		/// Set to true whenever a non-empty name is given, even if allocation returned null, so a
		/// true value does not guarantee a non-null link.
		/// </summary>
		private bool initialized_;

		private FrameworkLogger log_;
		private string tsName_;

		void InitializeLogger()
		{
			tsName_ = "Almeto.Drones.ImagingMarshalling";
			log_ = FrameworkLogger.Create(this.tsName_, "ImageFrameMarshal");
		}

		public unsafe ImageFrameMarshal(string fileName)
		{
			StringAdapter strAdp=null;

			tsName_ = "Almeto.Drones.ImagingMarshalling";
			log_ = FrameworkLogger.Create(this.tsName_, "ImageFrameMarshal");

			if(fileName != String.Empty)
			{
				fileName_ = fileName;

				using(strAdp = new StringAdapter(fileName))
				{
					ImageFrameLink* imgFrameLink= (ImageFrameLink*)NativeHeap.New(sizeof(ImageFrameLink));
					if(imgFrameLink!=null)
					{
						try
						{
							imgFrameLink_ = ImageFrameLink.New(imgFrameLink, strAdp.op_Implicit());
						}
						catch
						{
							NativeHeap.Delete(imgFrameLink);
							throw;
						}
					}
					else
					{
						imgFrameLink_ = null;
					}

					initialized_= true;
				}
			}
			else
			{
				log_.Log("In Ctor: Null FileName String. ImageFrameObject not initialized.",FrameworkLogger.Level.FATAL);
				initialized_= false;
			}
		}

		/// <summary>
		/// Leaves the link null and initialized_ false.
		/// </summary>
		public  ImageFrameMarshal()
		{
			tsName_ = "Almeto.Drones.ImagingMarshalling";
			log_ = FrameworkLogger.Create(this.tsName_, "ImageFrameMarshal");
			initialized_= false;
		}

		public  unsafe ImageFrameLink* GetImageFrameLinkObject()
		{
			return imgFrameLink_;
		}

		public bool IsInitialized()
		{
			return initialized_;
		}

		/// <summary>
		/// Only the disposing path releases anything; passing false does nothing.
		/// </summary>
		protected virtual void Dispose(bool b)
		{
			if(b)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
