/*
 * Copies a file's path, name, extension and attributes into settable properties, from a FileInfo
 * or a path.
 */
using SkiaSharp;
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace EldaVia {
	public class RoFileInfo {

		public static FileInfo baseInfo;

		public string FullName { get; set; }

		public string Name { get; set; }

		public string FileName { get; set; }

		public string Extension { get; set; }

		public FileAttributes Attributes { get; set; }

		public RoFileInfo(FileInfo info) {

			this.FullName = info.FullName;
			this.FileName = info.Name;
			this.Extension = info.Extension;
			this.Attributes = info.Attributes;

			// Name starts equal to FileName, extension included.
			this.Name = info.Name;
		}

		public RoFileInfo(string path) {

			var info = new FileInfo(path);

			this.FullName = info.FullName;
			this.FileName = info.Name;
			this.Extension = info.Extension;
			// Any exception from reading attributes is swallowed, leaving Attributes at zero.
			try {
				this.Attributes = info.Attributes;
			} catch (Exception) {
			}

			this.Name = info.Name;
		}
	}
}
