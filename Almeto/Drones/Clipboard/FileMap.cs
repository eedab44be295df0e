using System;
using System.Collections;

namespace Almeto.Drones.Clipboard
{
	/// <summary>
	/// Clipboard format of the suite's own: maps each original file cut or copied to the staged copy
	/// of its modified image, so a paste can tell staged copies from plain files.
	/// </summary>
	[Serializable]
	public class FileMap
	{
		/// <summary> Name of the clipboard format the map is stored under. </summary>
		public const string FormatName = "Almeto.FileMap";

		private Hashtable map_ = new Hashtable();

		/// <summary> Original path to staged copy. </summary>
		public Hashtable Map
		{
			get { return map_; }
		}

		public void Add(string original, string stagedCopy)
		{
			map_.Add(original, stagedCopy);
		}

		/// <summary> The staged copy of an original path, or null. </summary>
		public object this[string original]
		{
			get { return map_[original]; }
		}
	}
}
