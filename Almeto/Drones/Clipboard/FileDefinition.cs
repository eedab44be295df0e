/*
 * Gives typed access to a DataStore describing one file or directory. It holds the name,
 * attributes, directory and gallery flags, dates, times, size, file count and total size. Each
 * getter reads its key with a default and falls back to an empty string, false or zero when the
 * value is missing or of another type. A getter therefore never returns null and never fails on a
 * type mismatch. Setters write straight into the same store, and the implicit cast to DataStore
 * hands out that store, so a caller can fill a definition and pass it on as plain data.
 */
using Almeto.Framework.Public;


namespace Almeto.Drones.Clipboard
{
	public class FileDefinition
	{
		
		#region Constructors
		/// <summary>
		/// Keeps the given store by reference, so changes through this wrapper and through the
		/// store are seen by both.
		/// </summary>
		public FileDefinition(DataStore fileDef )
		{
			fileDef_ = fileDef;
		}

		public FileDefinition( )
		{
			fileDef_ = new DataStore();
		}
		#endregion
		#region Properties


		public string Name
		{
			get 
			{
				// A non-string value is treated like a missing one and reads as empty.
				string name = fileDef_.Get(Keys.Name, string.Empty) as string;
				if(name == null)
					return string.Empty;
				return name;
			}
			set 
			{
				fileDef_.Set(Keys.Name,value);
			}
		}

		public string Attributes
		{
			get 
			{
				string attributes = fileDef_.Get(Keys.Attributes, string.Empty) as string;

				if(attributes == null)
					return string.Empty;

				return attributes;
			}
			set 
			{
				fileDef_.Set(Keys.Attributes, value);
			}
		}
		
		
		public bool IsDirectory
		{
			get 
			{
				object isDir = fileDef_.Get(Keys.IsDirectory, false );
				// Only a real bool counts; a stored string such as "true" reads as false.
				if(isDir == null || (!(isDir is bool)))
					return false;

				return (bool)isDir;
			}
			set 
			{
				fileDef_.Set(Keys.IsDirectory, value);
			}
		}
		
		public bool IsGallery
		{
			get 
			{
				object isGal = fileDef_.Get(Keys.IsGallery, false );
				if(isGal == null || (!(isGal is bool)))
					return false;

				return (bool)isGal;
			}
			set 
			{
				fileDef_.Set(Keys.IsGallery, value);
			}
		}

		public string DateCreated
		{
			get 
			{
				string dateCreated = fileDef_.Get(Keys.DateCreated, string.Empty ) as string;
				if(dateCreated == null)
					return string.Empty;

				return dateCreated;
			}
			set 
			{
				fileDef_.Set(Keys.DateCreated, value);
			}
		}
		
		
		public string DateModified
		{
			get 
			{
				string dateModified = fileDef_.Get(Keys.DateModified, string.Empty ) as string;
				if(dateModified == null)
					return string.Empty;

				return dateModified;
			}
			set 
			{
				fileDef_.Set(Keys.DateModified, value);
			}
		}
		
		
		public long TimeCreated
		{
			get 
			{
				// The type test is exact, so a boxed int 5 stored under TIME_CREATED reads back as
				// 0, not 5.
				object timeCreated = fileDef_.Get(Keys.TimeCreated, (long)0 );
				if(timeCreated == null || (!(timeCreated is long)))
					return (long)0;

				return (long)timeCreated;
			}
			set 
			{
				fileDef_.Set(Keys.TimeCreated, value);
			}
		}
		
		
		public long TimeModified
		{
			get 
			{
				object timeModified = fileDef_.Get(Keys.TimeModified, (long)0 );
				if(timeModified == null || (!(timeModified is long)))
					return (long)0;

				return (long)timeModified;
			}
			set 
			{
				fileDef_.Set(Keys.TimeModified, value);
			}
		}
		

		public double Size
		{
			get 
			{
				// Size must be stored as a double; a boxed long 1024 reads as 0.
				object size = fileDef_.Get(Keys.Size, (double)0 );
				if(size == null || (!(size is double)))
					return (double)0;

				return (double)size;
			}
			set 
			{
				fileDef_.Set(Keys.Size, value);
			}
		}

		
		public long NumberOfFiles
		{
			get 
			{
				object numberOfFiles = fileDef_.Get(Keys.NumberOfFiles, (long)0 );
				// Likewise NUMBER_OF_FILES must be a long; an int count reads as 0.
				if(numberOfFiles == null || (!(numberOfFiles is long)))
					return (long)0;

				return (long)numberOfFiles;
			}
			set 
			{
				fileDef_.Set(Keys.NumberOfFiles, value);
			}
		}

		
		public double SumOfFileSize
		{
			get 
			{
				object sumOfFileSize = fileDef_.Get(Keys.SumOfFileSize, (double)0 );
				// Must be a double like Size, or it reads as 0.
				if(sumOfFileSize == null || (!(sumOfFileSize is double)))
					return (double)0;

				return (double)sumOfFileSize;
			}
			set 
			{
				fileDef_.Set(Keys.SumOfFileSize, value);
			}
		}

		// Implicit cast for inner DataStore
		public static implicit operator DataStore( FileDefinition fileDef )
		{
			return fileDef.fileDef_;
		}

		#endregion

		#region Data Members
		/// <summary>
		/// Key names under which each property is kept in the DataStore; readers of the plain store
		/// must use the same strings.
		/// </summary>
		public class Keys
		{
			public const string Name="NAME";
			public const string Attributes="ATTRIBUTES";
			public const string IsDirectory="IS_DIRECTORY";
			public const string IsGallery="IS_GALLERY";
			public const string DateCreated="DATE_CREATED";
			public const string DateModified="DATE_MODIFIED";
			public const string TimeCreated="TIME_CREATED";
			public const string TimeModified="TIME_MODIFIED";
			public const string Size="SIZE";
			public const string NumberOfFiles="NUMBER_OF_FILES";
			public const string SumOfFileSize="SUM_OF_FILE_SIZE";
		}

		/// <summary>
		/// The wrapped store; every property reads and writes it.
		/// </summary>
		private DataStore fileDef_;

		#endregion

	}
}
