/*
 * Reports through its exit code whether an image folder named in an ini file exists. Main finds
 * the first subfolder of the exe directory that holds MakeIDFPrn.ini or MakeMDFPrn.ini, reads its
 * image_path value, resolves that against the subfolder and exits 0 if the directory exists,
 * otherwise 1.
 */
using System;
using System.IO;
using System.Text;// Encoding.Default  を使いたいので追加
using System.Text.RegularExpressions;

namespace IDFChartToolChecker {
	public class IDFChartToolChecker {
		public string pattern="^image_path\\s*=\\s*(.+)$";
		public string exeDir=AppDomain.CurrentDomain.BaseDirectory;// exeディレクトリ 実行ディレクトリではなくexeディレクトリ
		public string inifile="MakeIDFPrn.ini";
		public string v1xInifile="MakeMDFPrn.ini";

		/// <summary>
		/// Tries MakeIDFPrn.ini first, then MakeMDFPrn.ini; returns group 1 of the first
		/// case-insensitively matching line, or null when neither file exists or no line matches.
		/// </summary>
		public string getValueFromIniFile(string iniDir,string pattern) {
			string iniPath=Path.Combine(iniDir,inifile);
			if(!File.Exists(iniPath)) {
				iniPath=Path.Combine(iniDir,v1xInifile);
			}
			if(File.Exists(iniPath)) {
				using(StreamReader sr=new StreamReader(iniPath,Encoding.Default)) {
					string line="";
					while((line=sr.ReadLine())!=null) {
						Match m=Regex.Match(line,pattern,RegexOptions.IgnoreCase);
						if(m.Success) {
							return m.Groups[1].Value;
						}
					}
				}
			}
			return null;
		}

		public string getMakeIDFPrnIniDir(string exeDir) {
			if(exeDir!=null) {
				// Only direct subfolders are searched, and the first hit in GetDirectories order
				// wins.
				string[] sbs_folders=Directory.GetDirectories(exeDir);
				foreach(string sbs_folder in sbs_folders) {
					string sbs_path=Path.Combine(sbs_folder,inifile);
					if(File.Exists(sbs_path)||File.Exists(Path.Combine(sbs_folder,v1xInifile))) {
						return sbs_folder;
					}
				}
			}
			return null;
		}
		public static void Main() {
			IDFChartToolChecker checker=new IDFChartToolChecker();

			string iniDir=checker.getMakeIDFPrnIniDir(checker.exeDir);// exeに近いIniを探す
			if(iniDir==null) {Environment.Exit(1);}// 高速化
			string imagePath=checker.getValueFromIniFile(iniDir,checker.pattern);
			if(imagePath==null) {Environment.Exit(1);}
			// A rooted image_path is kept as is by Path.Combine, so absolute paths ignore iniDir.
			string path=Path.Combine(iniDir,imagePath);
			bool exists=Directory.Exists(path);
			if(exists) {Environment.Exit(0);}// 高速化
			if(!exists) {Environment.Exit(1);}// 高速化
		}
	}
}
