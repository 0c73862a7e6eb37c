/*
 * Builds a shared, ordered table of preset time intervals, each with a label resource key, a unit
 * key and a value in milliseconds, and hands out filtered copies for selection lists.
 * InitTimeShortcuts must run before GetTimeShortcutArray, whose loop would otherwise meet a null
 * list. TimeShortcut resolves its label and unit text through CLanguage on every read.
 */
using System;
using System.Collections;
using System.Resources;
using System.ComponentModel;

namespace telvizo.configuration.client
{
	public class CTimeHelper
	{
		/// <summary>
		/// Every preset shares this manager, so all labels and units are looked up in the resource
		/// set of the CTimeHelper type.
		/// </summary>
		static ComponentResourceManager	myResources		= new System.ComponentModel.ComponentResourceManager(typeof(CTimeHelper));
		/// <summary>
		/// Null until InitTimeShortcuts runs; each call replaces it with a new list.
		/// </summary>
		public static ArrayList			aTimeShortcuts  = null;

		public static void InitTimeShortcuts()
		{
			aTimeShortcuts		= new ArrayList();
			
			// -1 and 0 are markers, not durations: GetTimeShortcutArray keeps negative entries for
			// any bounds but range-checks 0. Later entries ascend, and filtered results keep this
			// order.
			aTimeShortcuts.Add (new TimeShortcut("szTimeCustom",				"None",					-1, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeDisabled",				"None",					0, myResources));

			aTimeShortcuts.Add (new TimeShortcut("szTime1millisecond",			"szUnitMilliSecond",	1, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime5milliseconds",			"szUnitMilliSecond",	5, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime10milliseconds",		"szUnitMilliSecond",	10, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime50milliseconds",		"szUnitMilliSecond",	50, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime100milliseconds",		"szUnitMilliSecond",	100, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime250milliseconds",		"szUnitMilliSecond",	250, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTime500milliseconds",		"szUnitMilliSecond",	500, myResources));			
			
			// From here on all values are whole multiples of 1000, so the integer division in
			// seconds mode loses nothing.
			aTimeShortcuts.Add (new TimeShortcut("szTimeOneSecond",				"szUnitSecond",			1000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeFiveSecond",			"szUnitSecond",			5000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeTenSecond",				"szUnitSecond",			10000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeFifteenSecond",			"szUnitSecond",			15000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeThirtySecond",			"szUnitSecond",			30000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeFortyFiveSecond",		"szUnitSecond",			45000, myResources));
			
			aTimeShortcuts.Add (new TimeShortcut("szTimeOneMinute",				"szUnitMinute",			60000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeFiveMinutes",			"szUnitMinute",			300000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeFifteenMinutes",		"szUnitMinute",			900000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeHalfHour",				"szUnitMinute",			1800000, myResources));

			aTimeShortcuts.Add (new TimeShortcut("szTimeOneHour",				"szUnitHour",			3600000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeTwoHours",				"szUnitHour",			7200000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeThreeHours",			"szUnitHour",			10800000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeSixHours",				"szUnitHour",			21600000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeTwelveHours",			"szUnitHour",			43200000, myResources));
			aTimeShortcuts.Add (new TimeShortcut("szTimeTwentyFourHours",		"szUnitHour",			86400000, myResources));
		}

		/// <summary>
		/// Example: with iMin 1, iMax 60 and bSeconds true, sub-second presets are dropped, 0 fails
		/// the range, 1000 to 60000 become 1 to 60 and pass, 300000 becomes 300 and fails, and the
		/// -1 entry is kept, giving the custom entry followed by seven presets.
		/// </summary>
		public static ArrayList GetTimeShortcutArray(int iMin, int iMax, bool bSeconds)
		{
			ArrayList			a	 = new ArrayList();
			
			foreach (TimeShortcut ts in aTimeShortcuts)
			{
				// Changing the copy leaves the shared list in milliseconds when seconds are
				// requested.
				TimeShortcut	tCopy    = ts.Clone();
				if (bSeconds)
				{
					if (tCopy.Milliseconds > 0 && tCopy.Milliseconds < 1000)
						continue;

					if (tCopy.Milliseconds >= 1000)
						tCopy.Milliseconds = tCopy.Milliseconds/1000;
				}

				if (tCopy.Milliseconds < 0)
				{
					a.Add (tCopy);
					continue;
				}
				
				if (tCopy.Milliseconds >= iMin && tCopy.Milliseconds <= iMax)
					a.Add (tCopy);
			}
			return a;
		}
	}

	[Serializable]
	public class TimeShortcut
	{
		private string					myDisplayLabel;
		private int						myMilliseconds;
		private string					myUnit;
		
		private ComponentResourceManager myResources;

		public TimeShortcut(string szDisplayLabel, string szUnit, int iMilliseconds, ComponentResourceManager newRessource)
		{
			myDisplayLabel		= szDisplayLabel;
			myMilliseconds		= iMilliseconds;
			myResources			= newRessource;
			myUnit				= szUnit;
		}

		public string DisplayLabel
		{
			get
			{
				return CLanguage.GetStringFromRessource(myDisplayLabel, myDisplayLabel, myResources);
			}
		}

		public string DisplayLabelRaw
		{
			get
			{
				return myDisplayLabel;
			}
		}

		public	string Unit
		{
			get
			{
				return CLanguage.GetStringFromRessource(myUnit, myUnit, myResources);
			}
		}

		/// <summary>
		/// A copy returned by GetTimeShortcutArray in seconds mode holds seconds here.
		/// </summary>
		public int Milliseconds
		{
			get
			{
				return myMilliseconds;
			}
			set
			{
				myMilliseconds	= value;
			}
		}

		/// <summary>
		/// Gives only the number, in whatever unit Milliseconds currently holds.
		/// </summary>
		public override string ToString()
		{
			return myMilliseconds.ToString();
		}

		public TimeShortcut Clone()
		{
			TimeShortcut t = new TimeShortcut(myDisplayLabel, myUnit, myMilliseconds, myResources);
			return t;
		}


	}
}
