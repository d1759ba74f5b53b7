/*
 * Finds the game's root folder once, when the class is first used, by stripping trailing
 * build-output folder names from the working directory. It then makes that root the working
 * directory, so relative asset paths resolve from it. set_path and change_path move the working
 * directory afterwards, and id_from_path turns a file path into a bare name used as an asset key.
 */
using System.IO;

using Ur;

namespace Sargon {
	public static class Assets {
		static string[] corrections = new[] { "Release", "Build", "Debug", "bin", "x86", "x64" };
		static DirectoryInfo root_directory;
		static DirectoryInfo active_directory;
		static Assets() {
			correct_path();
		}

		public static void correct_path(){
			string path = Directory.GetCurrentDirectory();
			bool repeat = true;
			while (repeat){
				repeat = false;
				// Matches by string suffix; e.g. /game/bin/x64/Debug loses Debug, x64 and then bin
				// over three passes, leaving /game.
				foreach (string dir in corrections)
					if (path.EndsWith( dir )){
						// Cuts at the last separator of either kind.
						path = path.Substring( 0, path.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar }) );
						repeat = true;
						break;
					}
			}
			root_directory = new DirectoryInfo( path );
			Directory.SetCurrentDirectory( path );
		}
		public static void set_path( string relativeToRoot ){
			string path = root_directory.FullName + Path.DirectorySeparatorChar + relativeToRoot;
			active_directory = new DirectoryInfo(path);
			Directory.SetCurrentDirectory( active_directory.FullName );
		}

		public static void change_path( int levels_up, string add_path = "" ){
			string path = Directory.GetCurrentDirectory();
			for ( int i = 0; i < levels_up; i++) path = new DirectoryInfo(path).Parent.FullName;
			path = path + Path.DirectorySeparatorChar + add_path;
			Directory.SetCurrentDirectory( path );
		}

		/// <summary>
		/// E.g. "C:\game\img\hero.png", or "/game/img/hero.png" on Linux, gives "hero".
		/// </summary>
		public static string id_from_path( string path ){
			//get rid of the path
			string s = path.Substring(path.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar }) + 1);
			//replace the \ with a .

			//remove trailing characters
			int dot_pos = s.LastIndexOf('.');
			if (dot_pos > -1) s = s.Substring(0, dot_pos);
			s = s.Replace('\\', '.');
			return s;
		}

	}
}
