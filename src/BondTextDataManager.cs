/*
 * Loads price bars for one code from a comma-separated text file in the Data folder under
 * FormulaHelper.Root and hands them to the chart library as a CommonDataProvider. GetData reads
 * the whole file, drops blank lines and parses each row with invariant date and number formats. It
 * stores rows in reverse order, so the last file line becomes index 0. A missing file or any read
 * or parse failure shows a message box and returns CommonDataProvider.Empty.
 */
using System;
using Easychart.Finance.DataProvider;
using Easychart.Finance;
using System.Collections;

namespace ELRIVIK
{

	public class BondTextDataManager : IntraDataManagerBase
	{
		public BondTextDataManager()
		{

		}

		public override IDataProvider GetData(string  Code, int Count)
		{
			CommonDataProvider provider = new CommonDataProvider(this);

			string path = FormulaHelper.Root + "Data\\" + Code + ".csv";
			
			if (System.IO.File.Exists(path))
			{
				try
				{
					string text = "";

					// FileShare.ReadWrite lets the file be opened while another process still has
					// it open for writing.
					using (System.IO.FileStream f = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
					{
						using (System.IO.StreamReader sr = new System.IO.StreamReader(f))
						{
							text = sr.ReadToEnd();
						}
					}
					
					text = text.Trim();
					// Splitting on '\n' alone leaves a trailing '\r' on Windows line endings; the
					// per-line Trim below removes it along with other whitespace.
					string[] lines = text.Split('\n');
					ArrayList list = new ArrayList();
				
					for (int i =0; i < lines.Length;i++ )
					{
						string s = lines[i].Trim();
						
						if ( s == "")	continue;

						list.Add(s);
					}
					
					int dataCount = list.Count;
														
					double[] open = new double[dataCount];
					double[] high = new double[dataCount];
					double[] low = new double[dataCount];
					double[] close = new double[dataCount];
					double[] vol = new double[dataCount]; 
                   	double[] datetimes = new double[dataCount];
                   	
					System.Globalization.DateTimeFormatInfo dateFormat = System.Globalization.DateTimeFormatInfo.InvariantInfo;
					System.Globalization.NumberFormatInfo numberFormat = System.Globalization.NumberFormatInfo.InvariantInfo;
				
					
					for (int i = 0; i < dataCount; i++)
					{
						string[] fields = ((string)list[i]).Split(',');
						
						int index = dataCount - 1 - i;

						// Column 0 must match "yyyy-MM-dd H:mm" exactly, and column 1 is never
						// read. Columns 2 to 6 are read as close, low, high, open and volume. A
						// row with fewer than 7 fields throws, which the catch below handles.
						datetimes[index] = DateTime.ParseExact(fields[0], "yyyy-MM-dd H:mm", dateFormat).ToOADate();
						
						close[index] = double.Parse(fields[2], numberFormat);

						low[index] = double.Parse(fields[3], numberFormat);

						high[index] = double.Parse(fields[4], numberFormat);

						open[index] = double.Parse(fields[5], numberFormat);

						vol[index] = double.Parse(fields[6], numberFormat);

					}

					provider.SetStringData("Code", Code);
					provider.LoadBinary(close, low, high, open, vol, datetimes);
					
					return provider;
				}
				catch (Exception xe)
				{
					// Any exception abandons the whole load, so no partially filled provider is
					// returned.
					System.Windows.Forms.MessageBox.Show(Code + " can not be loaded.  " + xe.Message);
					return CommonDataProvider.Empty;
				}
			}

			System.Windows.Forms.MessageBox.Show(Code +" can not be loaded.  Please check that you have entered a valid stock code.");
			return CommonDataProvider.Empty;
		}
	}
}
