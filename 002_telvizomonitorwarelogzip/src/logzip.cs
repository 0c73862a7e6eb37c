/*
 * Compresses log files into zip archives, driven by arguments of the form -key=value. Main
 * lowercases the arguments, Parameter fills defaults and applies overrides, and Main validates n,
 * o, d and f and picks a mode before Zip's constructor does the work. Mode m finds date-stamped
 * files for each of the previous n days, optionally in subfolders too, and writes either one
 * archive per file or one shared archive named by t. Mode d zips a whole directory and mode f a
 * single file into archive t. The static zipfile stream and the entry_in_zip flag are shared
 * across calls, and the constructor finishes and closes the stream only when entry_in_zip is set.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Reflection.Emit;
using ICSharpCode.SharpZipLib.Zip;

namespace telvizo.monitorware.logzip
{
	class Parameter
	{
		public string option;
		public string option_value;

		public StringDictionary ParameterCollection = new StringDictionary();

		/// <summary>
		/// Fills defaults, then overrides them from each "-key=value" argument. Returns true to
		/// signal an error, meaning an argument without exactly one '=' or with an empty value, and
		/// false otherwise. Arguments not starting with '-' are only reported and skipped. Example:
		/// "-n=3" splits into "-n" and "3", storing n = "3".
		/// </summary>
		public bool SetParameter(string[] args)
		{
			//set default
			ParameterCollection["b"]="c:\\temp\\";
			ParameterCollection["p"]="MonitorWare";
			ParameterCollection["u"]="on";
			ParameterCollection["e"]="log";
			ParameterCollection["n"]="1";
			ParameterCollection["o"]="off";
			ParameterCollection["t"]="*";
			ParameterCollection["r"]="off";
			ParameterCollection["s"]="off";

			//PARSE COMMANDLINE
			if(args.Length>0)
			{
				foreach(string cmdline in args)
				{
					if(cmdline.StartsWith("-"))
					{
						// var counts the split parts: 1 is the key and 2 is the value.
						int var=1;
						if(cmdline.Split('=').Length!=2)
						{
							Console.WriteLine("Error: false parameter format -> {0}", cmdline);
							return true;
						}
						foreach(string curParam in cmdline.Split('='))
						{
							switch(var)
							{
								// TrimStart removes every leading dash, so "--n=3" also sets n.
								case 1: option=curParam.TrimStart('-'); var++; break;
								case 2: if(curParam=="") {Console.WriteLine("Error: value is missing -> {0}", cmdline); return true;} option_value=curParam; var++; break;
								default: Console.WriteLine("Error: false parameter format!"); break;
							}
						}
						// Keys not among the defaults are added as they are, which is how d and f
						// become present for ExistParameter.
						ParameterCollection[option]=option_value;
					}
					else
					{
						Console.WriteLine("Error: Parameter must start with '-'! Param was '" + cmdline + "'");
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Scans the keys linearly and returns the literal string "null" when the key is absent, so
		/// callers compare values rather than testing for a null reference.
		/// </summary>
		public string GetParameterValue(string param)
		{
			foreach(string key in ParameterCollection.Keys)
			{
				if(key==param)
					return ParameterCollection[key];
			}
			return "null";
		}
		public bool ExistParameter(string param)
		{
			foreach(string key in ParameterCollection.Keys)
			{
				if(key==param)
					return true;
			}
			return false;
		}
	}

	class Zip
	{
		public string search_pattern;
		public string[] aFilenames;
		private static ZipOutputStream zipfile;
		public bool entry_in_zip;

		/// <summary>
		/// zipmode is "m", "d" or "f", as chosen by Main. After the mode runs, the shared stream is
		/// finished and closed only if some entry was started.
		/// </summary>
		public Zip(Parameter comandline, string zipmode)
		{
			switch(zipmode)
			{
				case "m": MonitorWareMode(comandline, comandline.GetParameterValue("b")); break;
				// Directory.GetFiles without a pattern takes every file directly in directory d,
				// not in its subfolders.
				case "d": aFilenames=Directory.GetFiles(comandline.GetParameterValue("d")); write_in_archive(comandline); break;
				case "f": string[] a={comandline.GetParameterValue("f")}; aFilenames=a; write_in_archive(comandline); break;
				default: Console.WriteLine("Fatal Error: mode don't selected"); break;
			}
			if(!entry_in_zip)
				Console.WriteLine("Warning: NO file agree with the search pattern");
			else
			{
				zipfile.Finish(); 
				zipfile.Close();
			}
		}

		/// <summary>
		/// Builds year-MM-dd with zero padding, so month 3 and day 5 give "-03-05" after the year.
		/// </summary>
		public string format_date(DateTime date)
		{
			string formated_date = date.Year.ToString();
			if(date.Month<10)
				{formated_date = formated_date + "-0" + date.Month.ToString(); }
			else
				{formated_date = formated_date + "-" + date.Month.ToString(); }
			if(date.Day<10)
				{formated_date = formated_date + "-0" + date.Day.ToString(); }
			else
				{formated_date = formated_date + "-" + date.Day.ToString(); }

			return formated_date;
		}

		/// <summary>
		/// Writes each matched file to its own archive named basepath plus the file name without
		/// extension plus ".zip", at compression level 5, then deletes the source when r is "on".
		/// Example: basepath "c:\logs" and file "x.log" give "c:\logs\x.zip".
		/// </summary>
		private void write_file_by_file_to_archive(Parameter comandline, string basepath)
		{
			if(aFilenames.Length<1) return;
			if(!entry_in_zip)
			{
				entry_in_zip=true;
			}
			for(int i=0; i<aFilenames.Length; i++)
			{
				//construct a path+filename.zip
				if(basepath[basepath.Length-1]!=Path.DirectorySeparatorChar) basepath=basepath + Path.DirectorySeparatorChar;
				string zipname=basepath+Path.GetFileNameWithoutExtension(aFilenames[i])+".zip";
				//create a zipfile
				zipfile = new ZipOutputStream(File.Create(zipname));
				zipfile.SetLevel(5);
				//add a file
				FileStream fs = File.OpenRead(aFilenames[i]);
				// The whole file is read into memory in a single buffer sized by its length.
				byte[] buffer = new byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);
				ZipEntry entry = new ZipEntry(Path.GetFileName(aFilenames[i]));
				zipfile.PutNextEntry(entry);
				zipfile.Write(buffer, 0, buffer.Length);
				zipfile.Finish();
				fs.Close();
				zipfile.Close();
				if(comandline.ExistParameter("r") && comandline.GetParameterValue("r").ToLower()=="on")
				{
					try{File.Delete(aFilenames[i]);}
					catch(Exception e){Console.WriteLine("Error while deleting '" + aFilenames[i] + "': " + e.Message);}
				}
			}
		}

		/// <summary>
		/// Opens the archive named by t on the first call only. Later calls, for further days or
		/// subfolders, keep appending entries to the same stream because zipfile is static and
		/// entry_in_zip stays true.
		/// </summary>
		private void write_in_archive(Parameter comandline)
		{
			if(aFilenames.Length<1) return;
			if(!entry_in_zip)
			{
				zipfile = new ZipOutputStream(File.Create(comandline.GetParameterValue("t"))); entry_in_zip=true;
			}

			zipfile.SetLevel(5);
			for(int i=0; i<aFilenames.Length; i++)
			{
				FileStream fs = File.OpenRead(aFilenames[i]);
				byte[] buffer = new byte[fs.Length];
				fs.Read(buffer, 0, buffer.Length);
				ZipEntry entry = new ZipEntry(Path.GetFileName(aFilenames[i]));
				zipfile.PutNextEntry(entry);
				zipfile.Write(buffer, 0, buffer.Length);
				fs.Close();
				if(comandline.ExistParameter("r") && comandline.GetParameterValue("r").ToLower()=="on")
				{
					try{File.Delete(aFilenames[i]);}
					catch(Exception e){Console.WriteLine("Error while deleting '" + aFilenames[i] + "': " + e.Message);}
				}
			}
		}

		/// <summary>
		/// With n=0, a single undated pattern p.e is used. Otherwise, for i from 0 to n-1 the date
		/// is today minus i+1 days, so n=2 covers yesterday and the day before. u off gives
		/// p-date.e, and u on gives p-*-date.e, or *-date.e when p is "*". Example with the
		/// defaults: "MonitorWare-*-year-MM-dd.log".
		/// </summary>
		private void MonitorWareMode(Parameter comandline, string szBaseDirectory)
		{
			int loops = Convert.ToInt32(comandline.GetParameterValue("n"));

			if(loops==0)
			{
				search_pattern = comandline.GetParameterValue("p") + "." + comandline.GetParameterValue("e");
				aFilenames = Directory.GetFiles(szBaseDirectory, search_pattern);
				write_in_archive(comandline);
			}
			for(int i=0; i<loops; i++)
			{
				if(comandline.GetParameterValue("u")=="off")
				{
					DateTime date=DateTime.Now;
					date=date.AddDays(-(i+1));
					search_pattern = comandline.GetParameterValue("p") + "-" + format_date(date) + "." + comandline.GetParameterValue("e");
				}
				if(comandline.GetParameterValue("u")=="on")
				{
					DateTime date=DateTime.Now;
					date=date.AddDays(-(i+1));
					if(comandline.GetParameterValue("p")=="*")
					{
						search_pattern = "*-" + format_date(date) + "." + comandline.GetParameterValue("e");
					}
					else
					{
						search_pattern = comandline.GetParameterValue("p") + "-*-" + format_date(date) + "." + comandline.GetParameterValue("e");
					}
				}

				
				aFilenames = Directory.GetFiles(szBaseDirectory, search_pattern);
				// t "*" (the default) means per-file archives placed beside the sources; any other
				// t names one archive.
				if(comandline.GetParameterValue("t")=="*")
					write_file_by_file_to_archive(comandline, szBaseDirectory);
				else
					write_in_archive(comandline);
			}

			// Each subfolder is scanned once, with all "n" days.
			if(comandline.ExistParameter("s") && comandline.GetParameterValue("s").ToLower()=="on")
			{
				// Recursing with each subfolder as the base directory scans nested folders at
				// every depth, and per-file archives land in each subfolder.
				string[] basepaths;
				basepaths = Directory.GetDirectories(szBaseDirectory);

				if(basepaths.Length>0)
					foreach(string basepath in basepaths)
					{
						MonitorWareMode(comandline, basepath);
					}
			}
		}
	}

	class Logzip
	{
		/// <summary>
		/// Arguments are lowercased first so that keys and values match the lowercase literals
		/// compared below; paths are lowercased as well.
		/// </summary>
		public static void Main(string[] args)
		{
			bool err=false;
			for(int i=0; i<args.Length; i++)
			{
				args[i]=args[i].ToLower();
			}

			Parameter comandline = new Parameter();
			err=comandline.SetParameter(args);
			
			// Checking here that n parses as Int32 means MonitorWareMode's later conversion of n
			// is only reached with a numeric value.
			try{Convert.ToInt32(comandline.GetParameterValue("n"));}
			catch{Console.WriteLine("Error: value for 'n' must be a number"); err=true;}
			// o off refuses to run when archive t already exists, o on allows it, and any other
			// value is an error.
			if(comandline.GetParameterValue("o")=="off")
			{
				if(File.Exists(comandline.GetParameterValue("t"))) 
				{
					Console.WriteLine("Error: zip archive already exist"); err=true;
				}
			}
			else if(comandline.GetParameterValue("o")!="on")
			{
				Console.WriteLine("Error: value for parameter -o is false -> {0}", comandline.GetParameterValue("o")); err=true;
			}

			// d and f are mutually exclusive; when neither is given, MonitorWare mode scans base
			// directory b.
			string extramode="m"; // MonitorWare Mode
			if(comandline.ExistParameter("d"))
			{extramode="d";
				if(Directory.Exists(comandline.GetParameterValue("d")) == false)
				{err=true; Console.WriteLine("Error: cannot find directory {0}", comandline.GetParameterValue("d"));}}
			if(comandline.ExistParameter("f"))
			{
				if(extramode=="d")
				{err=true; Console.WriteLine("Error: two modes are selected");}
				else
				{ extramode="f";
					  if(File.Exists(comandline.GetParameterValue("f")) == false)
					  {err=true; Console.WriteLine("Error: cannot find file {0}", comandline.GetParameterValue("f"));}}
			}

			// Any exception thrown while zipping is printed in full instead of propagating.
			if(err!=true)
			{
				try{Zip machen = new Zip(comandline, extramode);}
				catch(Exception e){Console.WriteLine("Exception: \n{0}", e);}
			}
		}
	}
}
