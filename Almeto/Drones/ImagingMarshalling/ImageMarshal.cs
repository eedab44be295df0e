/*
 * Wraps a native raster image for managed callers. Each instance owns an unmanaged block that
 * ImageObjectEnv materializes into an image, either empty, from a file, from a DIB pointer or from
 * given dimensions. Work on the image is expressed as event or query objects and run through Apply
 * or Query, which report results as codes from ReturnCodes and ImagingMarshallingRetCode instead
 * of throwing. Every GetThumbnail overload follows one path: create an empty ImageMarshal, build a
 * create event from a file name and size, apply it, then either hand the new object to the caller
 * or copy out a managed Image and dispose the object. Dispose releases the native image and frees
 * its block once.
 */
using System ;
using System.Collections ;
using System.Runtime.InteropServices ;
using System.Drawing ;
using Almeto.Drones.ImagingInterfaces ;

using Almeto.Framework.Public;

namespace Almeto.Drones.ImagingMarshalling
{

  //
  // Class Implementation
  //

	public partial class ImageMarshal :
    IImageMarshal
  {

    //
    // ImageMarshal Methods
    //

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool EnableRasterMemoryManager( [MarshalAs(UnmanagedType.U1)]bool enable )
    {
      // Forwards the switch to the native environment and returns its answer unchanged; both the
      // argument and the result cross as one-byte booleans.
      return ImageObjectEnv.EnableRasterMemoryManager( enable );
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool GetRasterMemoryManagerStatus()
    {
      return ImageObjectEnv.GetRasterMemoryManagerStatus();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool SetThumbnailsCacheFolder( string folderpath )
    {
      // Only the exact empty string is rejected here, returning false without reaching the native
      // layer.
      if( folderpath == string.Empty )
      {
        return false ;
      }

      // The adapter supplies the path in the form the native call takes through op_Implicit, and
      // the using block disposes it as soon as the call returns.
      using ( StringAdapter sa = new StringAdapter( folderpath ) )
      {
        return ImageObjectEnv.SetThumbnailsCacheFolder( sa.op_Implicit() );
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static bool StartThumbnailCacheMonitor( uint maxSizeInBytes )
    {
      // The limit is passed through as is; as a uint it tops out just under 4 GiB.
      return ImageObjectEnv.StartThumbnailCacheMonitor( maxSizeInBytes );
    }


    //
    // IImageMarshal Methods
    // 
    public virtual long Apply( IImageEventMarshal imgEventMarshalObj )
    {
      //
      // Execute the event encapsulated in the IImageEventMarshal object
      //
      unsafe
      {
        // The argument must be the concrete ImageEventMarshal, because the cast reads its native
        // event; any other IImageEventMarshal implementation throws InvalidCastException before
        // the native call. A false native result becomes OP_IMAGE_EVENT_APPLY_FAILURE.
        log_.LogEnter("Apply");

        if ( !ImageObjectEnv.Apply( this.imgLink_, (( (ImageEventMarshal) imgEventMarshalObj ).GetEvent()) ) )
        {
          log_.LogExit("Apply:EVENT APPLY FAILURE");
          return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
        }

        log_.LogExit("Apply: Success");

        return ReturnCodes.OP_SUCCESS ;
      }
    }
  
    public virtual long Query( IImageQueryMarshal imgQueryMarshalObj )
    {
      //
      // Execute the Image Query encapsulated in the IImageQueryMarshal object
      //
      unsafe
      {
        log_.LogEnter("Query");

        // As in Apply, the query must be a concrete ImageQueryMarshal for the cast, and a false
        // native result is mapped to a return code rather than an exception.
        if ( !ImageObjectEnv.Query( this.imgLink_, (( (ImageQueryMarshal) imgQueryMarshalObj ).GetQueryLink()) , 0) )
        {
          log_.LogExit("Query: QUERY APPLY FAILURE");
          return ImagingMarshallingRetCode.OP_IMAGE_QUERY_APPLY_FAILURE ;
        }

        log_.LogExit("Query: Success");

        return ReturnCodes.OP_SUCCESS ;
      }
    }
  
    public unsafe ImageLink* GetImageLinkObject()
    {
      // Callers get null both when the handle is null and when the native side does not report it
      // initialized. The pointer stays owned by this object and is freed by Dispose.
      if ( ImageObjectEnv.IsInitialized(this.imgLink_) )
      {
        return this.imgLink_ ;
      }
      else
      {
        return null ;
      }
    }
  
    /// <summary>
    /// The thumbnail is built from the file named in fileName_, not from the pixels currently held.
    /// An object created empty or from a DIB has an empty fileName_, and the create event receives
    /// that empty name.
    /// </summary>
    public virtual long GetThumbnail
    (
      out IImageMarshal outImageMarshalObject,
      Size thumbnailSize,
      [MarshalAs(UnmanagedType.U1)]bool preserveAspectRatio,
      [MarshalAs(UnmanagedType.U1)]bool cacheThumbnails
    )
    {
      log_.LogEnter("GetThumbnail");

      // Cleared first so that every early return leaves the out parameter defined.
      outImageMarshalObject = null ;

      ImageMarshal imgMarshalObj = new ImageMarshal();

      if( imgMarshalObj == null )
      {
        log_.Log( "ImageMarshal Object could not be created.Exiting Method", FrameworkLogger.Level.MEDIUM );
        log_.LogExit("GetThumbnail");
        return ReturnCodes.OP_MANAGED_OBJECT_CREATION_FAILURE ;
      }

      ImageEventMarshal imgEventMarshal = ImageEventMarshal.BuildCreateEvent(this.fileName_, thumbnailSize, preserveAspectRatio, cacheThumbnails );
  
      if( imgEventMarshal == null )
      {
        log_.Log( "ImageEventMarshal Object could not be created.Exiting Method", FrameworkLogger.Level.MEDIUM );
        log_.LogExit("GetThumbnail");
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
      }

      // On failure both new objects are disposed so their native resources are released. On
      // success only the event is disposed, and the new ImageMarshal passes to the caller, who
      // then owns its native image.
      if( imgMarshalObj.Apply( imgEventMarshal ) != ReturnCodes.OP_SUCCESS )
      {
        imgMarshalObj.Dispose();  
        imgEventMarshal.Dispose();
        log_.Log("CreateEvent Failed.Exiting Method", FrameworkLogger.Level.MEDIUM);
        log_.LogExit("GetThumbnail");
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
      }

      outImageMarshalObject = imgMarshalObj ;
      imgEventMarshal.Dispose();
      log_.LogExit("GetThumbnail");

      return ReturnCodes.OP_SUCCESS ;
    }

    /// <summary>
    /// Runs the same create path as the overload above, then converts the result into a managed
    /// Image and disposes the intermediate ImageMarshal, so the caller receives only the Image.
    /// </summary>
    public virtual long GetThumbnail
    (
      out Image outImage,
      Size thumbnailSize,
      [MarshalAs(UnmanagedType.U1)]bool preserveAspectRatio,
      [MarshalAs(UnmanagedType.U1)]bool cacheThumbnails
    )
    {
      log_.LogEnter("GetThumbnail");

      outImage = null ;

      ImageMarshal imgMarshalObj = new ImageMarshal();

      if( imgMarshalObj == null )
      {
        log_.Log
        (
          "ImageMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log_.LogExit("GetThumbnail");

        return ReturnCodes.OP_MANAGED_OBJECT_CREATION_FAILURE ;
      }

      ImageEventMarshal imgEventMarshal = ImageEventMarshal.BuildCreateEvent(this.fileName_, thumbnailSize, preserveAspectRatio, cacheThumbnails );
 
      if( imgEventMarshal == null )
      {
        log_.Log
        (
          "ImageEventMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log_.LogExit("GetThumbnail");

        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
      }

      if( imgMarshalObj.Apply( imgEventMarshal ) != ReturnCodes.OP_SUCCESS )
      {
        imgMarshalObj.Dispose();  
        imgEventMarshal.Dispose();
        
        log_.Log
        (
          "CreateEvent Failed.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );
        
        log_.LogExit("GetThumbnail");
        
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
      }

      // GetImage's return code becomes this method's result, and the temporary image object is
      // disposed whatever that code is.
      long rCode = imgMarshalObj.GetImage( out outImage );
      imgMarshalObj.Dispose();

      imgEventMarshal.Dispose();

      log_.LogExit("GetThumbnail");

      return rCode ;
    }

    /// <summary>
    /// A static overload that builds a thumbnail from an explicit file name. It has no instance
    /// logger, so it creates its own. Unlike the out overloads, the ref parameter is left untouched
    /// on every failure path.
    /// </summary>
    public static long GetThumbnail
    (
      string fileName,
      ref IImageMarshal outImageMarshalObject,
      Size thumbnailSize,
      [MarshalAs(UnmanagedType.U1)]bool preserveAspectRatio,
      [MarshalAs(UnmanagedType.U1)]bool cacheThumbnail
    )
    {
      FrameworkLogger log = new FrameworkLogger( "Almeto.Drones.ImagingMarshalling", "ImageMarshal" ); 
      log.LogEnter("GetThumbnail");

      ImageMarshal imgMarshalObj = new ImageMarshal();

      if(imgMarshalObj == null)
      {
        log.Log
        (
          "ImageMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log.LogExit("GetThumbnail");

        return ReturnCodes.OP_MANAGED_OBJECT_CREATION_FAILURE ;
      }
      
      ImageEventMarshal imgEventMarshal = ImageEventMarshal.BuildCreateEvent(fileName, thumbnailSize, preserveAspectRatio, cacheThumbnail );
 
      if(imgEventMarshal == null)
      {
        log.Log
        (
          "ImageEventMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );
        
        log.LogExit("GetThumbnail");   
        
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
      }

      if(imgMarshalObj.Apply(imgEventMarshal) != ReturnCodes.OP_SUCCESS)
      {
        imgMarshalObj.Dispose();
        imgEventMarshal.Dispose();
        
        log.Log
        (
          "CreateEvent Failed.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );
       
        log.LogExit("GetThumbnail");
        
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
      }

      outImageMarshalObject = imgMarshalObj ;
      imgEventMarshal.Dispose();
      log.LogExit("GetThumbnail");
      return ReturnCodes.OP_SUCCESS ;
    }

    /// <summary>
    /// Reads no state of this instance and uses only its arguments and a local logger, so it
    /// behaves like the static overload with the first two parameters swapped.
    /// </summary>
    public virtual long GetThumbnail
    (
      ref IImageMarshal outImageMarshalObject,
      string fileName,
      Size thumbnailSize,
      [MarshalAs(UnmanagedType.U1)]bool preserveAspectRatio,
      [MarshalAs(UnmanagedType.U1)]bool cacheThumbnail
    )
    {
      FrameworkLogger log = new FrameworkLogger( "Almeto.Drones.ImagingMarshalling", "ImageMarshal" ); 
      log.LogEnter("GetThumbnail");

      ImageMarshal imgMarshalObj = new ImageMarshal();

      if( imgMarshalObj == null )
      {
        log.Log
        (
          "ImageMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log.LogExit("GetThumbnail");

        return ReturnCodes.OP_MANAGED_OBJECT_CREATION_FAILURE ;
      }

      ImageEventMarshal imgEventMarshal = ImageEventMarshal.BuildCreateEvent( fileName, thumbnailSize, preserveAspectRatio, cacheThumbnail );
  
      if(imgEventMarshal == null)
      {
        log.Log
        (
          "ImageEventMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log.LogExit("GetThumbnail");

        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
      }

      if(imgMarshalObj.Apply(imgEventMarshal) != ReturnCodes.OP_SUCCESS)
      {
        imgMarshalObj.Dispose();
        imgEventMarshal.Dispose();
        
        log.Log
        (
          "CreateEvent Failed.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );
      
        log.LogExit("GetThumbnail");
      
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
      }

      outImageMarshalObject = imgMarshalObj ;
      imgEventMarshal.Dispose();
      log.LogExit("GetThumbnail");
     
      return ReturnCodes.OP_SUCCESS ;
    }


    /// <summary>
    /// A static counterpart of the Image-returning instance overload that takes the source file
    /// explicitly. outImage is nulled first, so it is defined on every return.
    /// </summary>
    public static long GetThumbnail
    (
      string fileName,
      out Image outImage,
      Size thumbnailSize,
      [MarshalAs(UnmanagedType.U1)]bool preserveAspectRatio,
      [MarshalAs(UnmanagedType.U1)]bool cacheThumbnail
    )
    {
      FrameworkLogger log = new FrameworkLogger( "Almeto.Drones.ImagingMarshalling", "ImageMarshal" ); 
      log.LogEnter("GetThumbnail");

      outImage = null ;

      ImageMarshal imgMarshalObj = new ImageMarshal();

      if(imgMarshalObj == null)
      {
        log.Log
        (
          "ImageMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log.LogExit("GetThumbnail");

        return ReturnCodes.OP_MANAGED_OBJECT_CREATION_FAILURE ;
      }
      
      ImageEventMarshal imgEventMarshal = ImageEventMarshal.BuildCreateEvent(fileName, thumbnailSize, preserveAspectRatio, cacheThumbnail );
  
      if(imgEventMarshal == null)
      {
        log.Log
        (
          "ImageEventMarshal Object could not be created.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );

        log.LogExit("GetThumbnail");

        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
      }

      if(imgMarshalObj.Apply(imgEventMarshal) != ReturnCodes.OP_SUCCESS)
      {
        imgMarshalObj.Dispose();
        imgEventMarshal.Dispose();
        
        log.Log
        (
          "CreateEvent Failed.Exiting Method",
          FrameworkLogger.Level.MEDIUM
        );
       
        log.LogExit("GetThumbnail");
        
        return ImagingMarshallingRetCode.OP_IMAGE_EVENT_APPLY_FAILURE ;
      }

      long rCode = imgMarshalObj.GetImage( out outImage );

      imgMarshalObj.Dispose();
      imgEventMarshal.Dispose();

      log.LogExit("GetThumbnail");
    
      return rCode ;
    }

    //
    // ImageMarshal Methods
    //
    public static unsafe long GenerateMultiPageImageFile
    (
      ArrayList imgPagesLst,
      string targetFileName
    )
    {
      FrameworkLogger log = new FrameworkLogger( "Almeto.Drones.ImagingMarshalling", "ImageMarshal" ); 
      log.LogEnter("GenerateMultiPageImageFile");
  
      // Only the exact empty string is caught here, so the check returns before any native
      // allocation.
      if( targetFileName == string.Empty )
      {
        log.Log( "Empty file name argument. Exiting method", FrameworkLogger.Level.MEDIUM );
        log.LogExit("GenerateMultiPageImageFile");
        return ImagingMarshallingRetCode.NULL_FILE_NAME ;
      }

      // An empty page list returns before the combined image is created.
      if( imgPagesLst.Count == 0 )
      {
        log.Log( "Empty Page List. Exiting method", FrameworkLogger.Level.MEDIUM );
        log.LogExit("GenerateMultiPageImageFile");
        return ImagingMarshallingRetCode.EMPTY_ARRAYLIST ;
      }

      // The pages are appended as frames to a fresh empty image, which is then saved as one file.
      // For example, a list of three file names yields an image with three appended frames,
      // written to targetFileName.
      ImageMarshal imgMarshalObj = new ImageMarshal();

      ArrayList imgFrameMarshalPgs = new ArrayList ();

      for( int i = 0 ; i < imgPagesLst.Count; i++ )
      {
        // Each list element is read as a file name; an element that is not a string becomes null
        // through the as cast.
        ImageFrameMarshal imgFrameMarshalObj = new ImageFrameMarshal(imgPagesLst[i] as string);

        // At the first failing append the method stops, disposes the combined image together with
        // any frames already appended, and returns OP_UNKNOWN_FAILURE.
        if( ImageObjectEnv.AppendFrame( imgMarshalObj.imgLink_, imgFrameMarshalObj.GetImageFrameLinkObject() ) != true )
        {
          log.Log( "Append Frame Not Successful. Exiting method", FrameworkLogger.Level.MEDIUM );
          log.LogExit("GenerateMultiPageImageFile");
          imgMarshalObj.Dispose(); 
          return ReturnCodes.OP_UNKNOWN_FAILURE ;
        }
  
        // Keeps each frame wrapper referenced until the method returns.
        imgFrameMarshalPgs.Add( imgFrameMarshalObj );
      }
 
      // SaveAs's code is returned, and the combined image is disposed whether or not the save
      // succeeded.
      long rCode = imgMarshalObj.SaveAs(targetFileName);

      imgMarshalObj.Dispose();
  
      log.LogExit("GenerateMultiPageImageFile");
  
      return rCode ;
    }

    //
    // Constructor
    //
    // The following implementation calls a function outside
    // this .NET wrapper 
    public unsafe ImageMarshal( System.IntPtr ptrDib )
    {
      string boFName = "Almeto.Drones.ImagingMarshalling";
      tsName_ = boFName;
      log_ = new FrameworkLogger( boFName, "ImageObject" );
     
      // Allocates the 16-byte block, then Materialize builds the image from the DIB pointer inside
      // it; the pointer it returns becomes the handle that Destroy later releases.
      ImageLink* imgLink = (ImageLink*)Marshal.AllocHGlobal( 16 ).ToPointer() ;
      
      if( imgLink != null )
      {
        ImageLink* tempLink = ImageObjectEnv.Materialize( imgLink, ptrDib.ToPointer() );
      
        this.imgLink_ = tempLink ;
      }
      else
      {
        this.imgLink_ = null ;
      }

      // With no backing file, Save() returns NULL_FILE_NAME until FileName is set, and the
      // instance thumbnail overloads receive an empty name.
      fileName_ = string.Empty ;
    
      bDisposeCalled_ = false;

      log_.Log( "Ctor: An empty image object is created.", FrameworkLogger.Level.MEDIUM );
    }
    // The following creates an empty image
    public unsafe ImageMarshal()
    {
      string boFName = "Almeto.Drones.ImagingMarshalling";
      tsName_ = boFName;
      log_ = new FrameworkLogger( boFName, "ImageObject" );
     
      ImageLink* imgLink = (ImageLink*)Marshal.AllocHGlobal( 16 ).ToPointer() ;
      
      if( imgLink != null )
      {
        // Materialize with only the block produces an empty image. GetThumbnail and
        // GenerateMultiPageImageFile start from this state before applying a create event or
        // appending frames.
        ImageLink* tempLink = ImageObjectEnv.Materialize( imgLink );
      
        this.imgLink_ = tempLink ;
      }
      else
      {
        this.imgLink_ = null ;
      }

      fileName_ = string.Empty ;
    
      bDisposeCalled_ = false;

      log_.Log( "Ctor: An empty image object is created.", FrameworkLogger.Level.MEDIUM );
    }
    // The following implementation calls a function outside
    // this .NET wrapper 
    public unsafe ImageMarshal( ImageLink* imgLink )
    {
      string boFName = "Almeto.Drones.ImagingMarshalling";
      tsName_ = boFName;
      log_ = new FrameworkLogger( boFName, "ImageObject" );
      // Takes over an existing handle without allocating. Destroy calls FreeHGlobal on it, so the
      // pointer must address an unmanaged block that FreeHGlobal can release, such as the result
      // of ImageObjectEnv.Copy in GetImageCopy. fileName_ and imageLoaded_ keep their field
      // defaults, null and false.
      imgLink_ = imgLink;
      
      bDisposeCalled_ = false;
    }
    // The following implementation loads image using a constructor 
    // call of a function outside Marshal wrapper
    public ImageMarshal( string fileName )
    {
      string boFName = "Almeto.Drones.ImagingMarshalling";
      tsName_ = boFName;
      log_ = new FrameworkLogger( boFName, "ImageObject" );
    
      // On an empty name the constructor returns before loading, so imgLink_ stays null and
      // ImageLoaded stays false.
      if( fileName == string.Empty)
      {
        this.log_.Log( "Ctor: fileName is Null. Image not loaded. Exiting Method.", FrameworkLogger.Level.MEDIUM );
        return ;
      }
      
      string[] sa = new string[2] ;
      // The load result is only logged, with the code in sa[0] and the file name in sa[1]; callers
      // learn of failure through ImageLoaded, not through an exception.
      int temp = LoadImageA(fileName);
      sa[0] = temp.ToString() ;
      sa[1] = fileName ;
    
      bDisposeCalled_ = false;

      this.log_.Log("RetCode for load image is {0}", FrameworkLogger.Level.MEDIUM, sa );
    }

    public ImageMarshal
    ( 
      int width, 
      int height, 
      int xRes, 
      int yRes, 
      int bitDepth, 
      int rBkGrndColor, 
      int gBkGrndColor, 
      int bBkGrndColor, 
      [ MarshalAs(UnmanagedType.U1) ]bool IsGray 
    )
    {
      // Builds a blank image of the given size, resolution, bit depth and background RGB, as gray
      // or colour according to IsGray. As in the other constructors, the outcome is only logged.
      InitializeLogger();
      
      string[] sa = new string[1] ;
      int temp = LoadImageA
      (width, height, xRes, yRes, bitDepth, rBkGrndColor, 
       gBkGrndColor, bBkGrndColor, IsGray );
      sa[0] = temp.ToString() ;
      
      bDisposeCalled_ = false;

      log_.Log("RetCode for load image is {0}", FrameworkLogger.Level.MEDIUM, sa );
    
      bDisposeCalled_ = false;
    }
          
    //
    // Properties
    //
    public virtual string FileName 
    {
      get 
      {
        return fileName_;
      }

      // Setting the name changes only the target of Save() and Save(Size) and the source used by
      // the instance GetThumbnail overloads; nothing is reloaded.
      set 
      {
        fileName_ = value;
      }
    }

    public virtual bool ImageLoaded 
    {    
      [return: MarshalAs(UnmanagedType.U1)]
      get 
      {   
        // True only after a LoadImageA call whose image reported initialized. The empty, DIB and
        // pointer constructors leave it false, and Destroy resets it.
        return imageLoaded_;
      }
    }    
               
    //
    // Misc methods
    //
    public virtual long Save( Size thumbnailSize )
    {
      // Checks run in a fixed order, each with its own code: file name, then image validity, then
      // event creation. Only then is a save event carrying the thumbnail size applied.
      if( fileName_== string.Empty )
      {
        return ImagingMarshallingRetCode.NULL_FILE_NAME ;
      }
      
      unsafe
      {
        if ( !ImageObjectEnv.IsInitialized(imgLink_) )
        {
          return ImagingMarshallingRetCode.IMAGE_NOT_VALID ;
        }

        ImageEventMarshal imgEventMarshalObj = ImageEventMarshal.BuildSaveEvent( this.fileName_, thumbnailSize );
  
        if(imgEventMarshalObj == null)
        {
          return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
        }
  
        // The event is disposed after Apply whatever the outcome, and Apply's code is returned
        // unchanged.
        long temp = Apply(imgEventMarshalObj);

        imgEventMarshalObj.Dispose();

        return temp ;
      }
    }
	
    public virtual long Save()   
    {
      // Delegates to SaveAs with the current file name, so the same checks and codes apply.
      return SaveAs( this.fileName_ );
    }
    
    public virtual long SaveAs(string fileName)   
    {
      if( fileName == string.Empty )
      {
        return ImagingMarshallingRetCode.NULL_FILE_NAME ;
      }
      
      unsafe
      {
        if ( !ImageObjectEnv.IsInitialized(imgLink_) )
        {
          return ImagingMarshallingRetCode.IMAGE_NOT_VALID ;
        }

        // Unlike Save(Size), this save event is built from the file name alone.
        ImageEventMarshal imgEventMarshalObj = ImageEventMarshal.BuildSaveEvent(fileName);
 
        if(imgEventMarshalObj == null)
        {
          return ImagingMarshallingRetCode.OP_IMAGE_EVENT_CREATE_FAILURE ;
        }
 
        long temp = Apply(imgEventMarshalObj);
        imgEventMarshalObj.Dispose();

        return temp ;
      }  
    }
		
    /// <summary>
    /// Appends each listed file to this image as a frame, in list order. A failure stops the loop
    /// and leaves earlier frames appended.
    /// </summary>
    public virtual long AppendMultiplePages( ArrayList imgPagesLst )
    {
      log_.LogEnter("AppendMultiplePages");
  
      if( imgPagesLst.Count == 0)
      {
        log_.Log( "Empty Page List. Exiting method", FrameworkLogger.Level.MEDIUM );
        log_.LogExit("AppendMultiplePages");
        return ImagingMarshallingRetCode.EMPTY_ARRAYLIST ;
      }

      for( int i = 0 ; i < imgPagesLst.Count; i++ )
      {
        // As in GenerateMultiPageImageFile, an element that is not a string reaches
        // ImageFrameMarshal as null.
        ImageFrameMarshal imgFrameMarshalObj = new ImageFrameMarshal( imgPagesLst[i] as string );

        unsafe
        {
          if( ImageObjectEnv.AppendFrame( this.imgLink_, imgFrameMarshalObj.GetImageFrameLinkObject() ) != true )
          {
            log_.Log( "Append Frame Not Successful. Exiting method", FrameworkLogger.Level.MEDIUM );
            log_.LogExit("AppendMultiplePages");
            return ReturnCodes.OP_UNKNOWN_FAILURE ;
          }
        }
      }

      log_.LogExit("AppendMultiplePages");

      return ReturnCodes.OP_SUCCESS ;
    }

    public virtual IImageMarshal GetImageCopy()
    {
      unsafe
      {
        ImageLink* imgLink ;

        if( this.imgLink_ == null )
        {
          return null ;
        }

        // Copy yields a separate native handle, which the pointer constructor wraps, so the copy
        // is disposed independently of this object. The copy has no file name, and its ImageLoaded
        // is false.
        imgLink = ImageObjectEnv.Copy( this.imgLink_ );

        if(imgLink == null)
        {
          return null ;
        }

        ImageMarshal imgMarshalObj = new ImageMarshal( imgLink );

        if(imgMarshalObj == null)
        {
          return null ;
        }

        return imgMarshalObj ;
      }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool IsGray()
    {
      unsafe
      {
        // The handle is forwarded without an initialization check.
        return ImageObjectEnv.IsGray(this.imgLink_);
      }
    }

    //
    // Methods used internally
    //
    private unsafe void Destroy()
    {
      // Native release happens only on the first call. Later calls skip it but still set the flags
      // and log. Clearing imgLink_ makes GetImageLinkObject and GetImageCopy return null
      // afterwards.
      log_.LogEnter("Dtor");

      if( !bDisposeCalled_ )
      {
        ImageLink* temp = this.imgLink_ ;

        if( temp != null )
        {
          // The native object is disposed before FreeHGlobal because it lives inside the block;
          // freeing the block first would leave the native side working on released memory.
          ImageObjectEnv.Dispose(temp);
          Marshal.FreeHGlobal( new IntPtr( temp ) );
          imgLink_ = null ;
        }
      }
    
      bDisposeCalled_ = true;

      imageLoaded_ = false;
      
      log_.LogExit("Dtor");
    }

    /// <summary>
    /// Performs the same logger setup that the other constructors write out inline.
    /// </summary>
    private void InitializeLogger()
    {
      string boFName = "Almeto.Drones.ImagingMarshalling";
      tsName_ = boFName;
      log_ = new FrameworkLogger( boFName, "ImageObject" );
    }

    private unsafe int LoadImageA
    ( 
      int width, 
      int height, 
      int xRes, 
      int yRes, 
      int bitDepth, 
      int rBkGrndColor, 
      int gBkGrndColor, 
      int bBkGrndColor, 
      [ MarshalAs(UnmanagedType.U1) ]bool IsGray 
    )
    {
      // Each load allocates its own block for the new image, as described for imgLink_.
      ImageLink* imgLink = (ImageLink*)Marshal.AllocHGlobal( 16 ).ToPointer() ;
      
      if( imgLink != null )
      {
        ImageLink* tempImgObj = ImageObjectEnv.Materialize
        ( 
          imgLink, 
          width, 
          height, 
          xRes, yRes, 
          bitDepth,
          rBkGrndColor,
          gBkGrndColor, 
          bBkGrndColor, 
          IsGray
        );  

        this.imgLink_ = tempImgObj ;
      }
      else
      {
        this.imgLink_ = null ;
      }

      // Success is judged by IsInitialized on the resulting handle, and that one test sets both
      // imageLoaded_ and the returned code.
      if(!ImageObjectEnv.IsInitialized(this.imgLink_))
      {
        imageLoaded_ = false ;
        return ImagingMarshallingRetCode.OP_IMAGE_LOAD_FAILURE ;
      }
      else
      {
        imageLoaded_ = true ;
      
        return ReturnCodes.OP_SUCCESS ;
      }
    }
    
    private unsafe int LoadImageA( string fileName )
    {
      StringAdapter sa = null ;

      // The name is stored before loading, so it stays set even when the load fails, and a later
      // Save() writes to that same path.
      fileName_ = fileName ;

      // The adapter's string is handed to Materialize, so the using block keeps the adapter alive
      // until the checks below finish.
      using (sa = new StringAdapter (fileName))
      {   
        ImageLink* imgLink = (ImageLink*)Marshal.AllocHGlobal( 16 ).ToPointer() ;
      
        if( imgLink != null )
        {
          ImageLink* tempImgObj = ImageObjectEnv.Materialize(imgLink, sa.op_Implicit());
          this.imgLink_ = tempImgObj ;
        }
        else
        {
          this.imgLink_ = null ;
        }

        if(!ImageObjectEnv.IsInitialized(this.imgLink_))
        {
          imageLoaded_ = false ;
          return ImagingMarshallingRetCode.OP_IMAGE_LOAD_FAILURE ;
        }
        else
        {
          imageLoaded_ = true ;
      
          return ReturnCodes.OP_SUCCESS ;
        }
      }
    }

    /// <summary>
    /// Releases the native image and its block and clears imageLoaded_; OP_SUCCESS is returned in
    /// every case.
    /// </summary>
    private unsafe int UnLoadImage()
    {
      ImageLink* temp = this.imgLink_ ;

      if( temp != null )
      {
        ImageObjectEnv.Dispose(temp);
        Marshal.FreeHGlobal( new IntPtr( temp ) );
      }
    
      imageLoaded_ = false;

      return ReturnCodes.OP_SUCCESS ;
    }
   
    /// <summary>
    /// A single-frame form of the append step used in AppendMultiplePages, mapping a false native
    /// result to OP_UNKNOWN_FAILURE.
    /// </summary>
    private unsafe int AppendFrame( ImageFrameMarshal imgFrameMarshalObj )
    {
      if( ImageObjectEnv.AppendFrame( this.imgLink_, imgFrameMarshalObj.GetImageFrameLinkObject() ) != true )
      {
        return ReturnCodes.OP_UNKNOWN_FAILURE ;
      }
  
      return ReturnCodes.OP_SUCCESS ;
    }

    /// <summary>
    /// Releases the native image through Dispose(true), then suppresses finalization of this
    /// object.
    /// </summary>
    public void Dispose()
    {
      this.Dispose( true );
      GC.SuppressFinalize( this );
    }

    //The .NET way of finalization 
    protected virtual void Dispose
    ( 
      [MarshalAs(UnmanagedType.U1)]bool b
    )
    {
      // Only a true argument triggers Destroy; with false the call does nothing.
      if(b)
      {
        this.Destroy();
      }
    }

    //
    // Data Members
    //
    private string fileName_ ;
    /// <summary>
    /// Set only by the LoadImageA overloads and cleared by Destroy and UnLoadImage.
    /// </summary>
    private bool imageLoaded_ ;
    // imgLink_ is the handle to the raster image core object.
    // It points to an unmanaged 16-byte block that is allocated
    // here before the core object is materialized in it, and
    // freed again when the image is released.
    private unsafe ImageLink* imgLink_ ;
    /// <summary>
    /// Set in every constructor path, except the file constructor's empty-name return, to the
    /// framework name also given to the logger.
    /// </summary>
    private string tsName_ ;

    /// <summary>
    /// Makes Destroy release the native image at most once, however many times Dispose is called.
    /// </summary>
    private bool bDisposeCalled_ ;

    private FrameworkLogger log_ ;
  }

}
