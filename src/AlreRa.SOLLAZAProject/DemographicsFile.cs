/*
 * Loads per-respondent numeric values from a comma-separated text file into a table keyed by
 * respondent number, which the indexer reads. The constructor reads the whole file at once, and
 * only if it exists.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace AlreRa.SOLLAZAProject
{
	internal class DemographicsFile
	{
		private string strFile = String.Empty;
		private Hashtable hashIndices = new Hashtable();

		public DemographicsFile(string strFile)
		{
			if (File.Exists(strFile))
			{
				this.strFile = strFile;

				Read();
			}
		}

		void Read()
		{
			StreamReader reader = new StreamReader(strFile, true);
            // The field separator and the numbers are those of the invariant culture, so the same
            // file reads alike whatever the machine's regional settings.
            string strSeparator = NumberFormatInfo.InvariantInfo.NumberGroupSeparator;

			try
			{
				while (reader.Peek() != -1)
				{
					string strLine = reader.ReadLine().Trim();

					if (strLine.Length > 0)
					{
						string[] astrParsed = strLine.Split(strSeparator[0]);

						// Lines without a separator are skipped; for example "7,1.5,2" gives
						// respondent 7 the values {1.5, 2}.
						if (astrParsed.Length >= 2)
						{
							int iRespondent = Convert.ToInt32(astrParsed[0], CultureInfo.InvariantCulture);
							double[] adValues = new double[astrParsed.Length - 1];

							for (int i=0; i<adValues.Length; i++)
							{
								adValues[i] = Convert.ToDouble(astrParsed[i + 1], CultureInfo.InvariantCulture);
							}
					
							// A respondent repeated later in the file replaces its earlier values.
							hashIndices[iRespondent] = adValues;
						}
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}

		public double[]	this[int iResp]
		{
			get
			{
				// Gives null for a respondent not in the file, and for every respondent when the
				// file did not exist.
				return (double[])hashIndices[iResp];
			}
		}
	}
}
