using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace XIPTools
{
	//Methods for file I/O
	class Working
	{
		//converts a file into a byte array
		public static byte[] loadFile( string szFileName )
		{
			byte[] bytRetVal;
			// A missing file yields an empty array rather than an exception, so callers see length
			// 0.
			if (System.IO.File.Exists(szFileName))
				bytRetVal = System.IO.File.ReadAllBytes(szFileName);
			else
				bytRetVal = new byte[0];
			return bytRetVal;
		}

		//Obsolete
		public static byte[] closeFile()
		{
			System.GC.Collect();
			byte[] byteEmpty = new byte[1];
			return byteEmpty;
		}

		//Finds the location of the "Flash" string in an OS Payload file (most of the time there's only one...)
		//If there are multiple "Flash" strings, the last one is returned.
		public static int findFlash( byte[] byteFile )
		{
			int iFlash = 0;
			// The bound keeps i + 3 inside the array; files shorter than 4 bytes return 0, which
			// is also the result when no signature exists.
			for (int i = 0; i < byteFile.Length - 3; i++)
			{
				if (byteFile[i] == 0xF8 && byteFile[i + 1] == 0xAC && byteFile[i + 2] == 0x2C && byteFile[i + 3] == 0x9D)
				{
					iFlash = i;
				}
			}
			return iFlash;
		}

		//Finds where an XIP image should start and where it should end
		//Option1 is implied as default
		//This method will search from the beginning of the file for the first "EA00 03FE"
		//And then finds the next "EA00 03FE" string as the end of the XIP image.
		public static int[] findXIP1( byte[] byteFile )
		{
			int[] iSS = new int[2];
			for (int i = 0; i < byteFile.Length - 3; i++)
			{
				if (byteFile[i] == 0xFE && byteFile[i + 1] == 0x03 && byteFile[i + 2] == 0x00 && byteFile[i + 3] == 0xEA)
				{
					iSS[0] = i;
					break;
				}
			}
			// Starting one past the first match finds the next marker; if none was found, iSS[0]
			// is 0 and the end is the first marker at or after offset 1.
			for (int i = iSS[0] + 1; i < byteFile.Length - 3; i++)
			{
				if (byteFile[i] == 0xFE && byteFile[i + 1] == 0x03 && byteFile[i + 2] == 0x00 && byteFile[i + 3] == 0xEA)
				{
					iSS[1] = i;
					break;
				}
			}
			return iSS;
		}

		//Used for OS Payload files that don't like the findXIP1 method
		//This method searches for the second instance of the "EA00 03FE" string
		//and puts that as the beginning of the OS Payload file and the "Flash" 
		//string as end.
		public static int[] findXIP2( byte[] byteFile )
		{
			int[] iSS = new int[2];
			int iCount = 0;
			for (int i = 0; i < byteFile.Length - 3; i++)
			{
				// The first marker is skipped; if fewer than two markers exist iSS[0] stays 0.
				if (byteFile[i] == 0xFE && byteFile[i + 1] == 0x03 && byteFile[i + 2] == 0x00 && byteFile[i + 3] == 0xEA && iCount == 0)
					++iCount;
				else if (byteFile[i] == 0xFE && byteFile[i + 1] == 0x03 && byteFile[i + 2] == 0x00 && byteFile[i + 3] == 0xEA && iCount == 1)
				{
					iSS[0] = i;
					break;
				}
			}
			iSS[1] = findFlash(byteFile);
			return iSS;
		}

		//Writes a file from the XIP raw bin file a user would create using zImageXip.pl from XIP1
		public static void writeXIPBin( byte[] byteXIP, int[] iSS, string szOutputName )
		{
			// When no end marker is found iSS[1] stays 0, so the length is taken as zero and an
			// empty file is written.
			byte[] byteFileOut = new byte[Math.Max(iSS[1] - iSS[0], 0)];
			for( int i = iSS[0]; i < iSS[1]; i++ )
				byteFileOut[i - iSS[0]] = byteXIP[i];
			if (System.IO.File.Exists(szOutputName))
			{
				if (System.IO.File.Exists(szOutputName + ".old"))
				{
					System.IO.File.Delete(szOutputName + ".old");
				}
				// The previous output is kept as a single ".old" backup, replacing an older backup
				// first so Move does not fail on an existing target.
				System.IO.File.Move(szOutputName, szOutputName + ".old");
			}
			System.IO.File.WriteAllBytes(szOutputName, byteFileOut);
		}

		//Writes the XIP raw bin file to the OS Payload
		public static void writeXIP( byte[] bytXIP, byte[] bytPayload, int[] iSS, string szOutputName )
		{
			//bytPadding from beginning to XIP section:  FF
			//Creates a padding byte array for the area the XIP image will go in (not really necessary)
			byte[] bytPadding = createPadding(iSS);

			//Asks the user before writing an image that is too big
			if (bytXIP.Length > (iSS[1] - iSS[0]))
			{
				if (MessageBox.Show("Your XIP image is bigger than the OS Payload file's, Do you want to write the image?",
					"Error: XIP Image Too Big", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					return;
				}
			}

			//If the length of the XIP image is bigger than the determined area it will recreate bytPadding to make up enough space for it
			if (bytXIP.Length > bytPadding.Length)
			{
				bytPadding = new byte[bytXIP.Length];
				MessageBox.Show("Data will be overwritten!", "Warning: Overwriting Data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			//Copies the XIP raw bin file into the padding
			for (int i = 0; i < bytXIP.Length; i++)
			{
				bytPadding[i] = bytXIP[i];
			}
			//Loads the XIP image into it's designated area in the OS Payload
			for (int i = iSS[0]; i < iSS[0] + bytPadding.Length; i++)
			{
				bytPayload[i] = bytPadding[i - iSS[0]];
			}

			//Writes the OS Payload and clears out byte arrays (may not be necessary)
			File.WriteAllBytes(szOutputName, bytPayload);
			bytPayload = new byte[1];
			bytXIP = new byte[1];
			bytPadding = new byte[1];
		}

		//Creates the padding to input into the OS Payload
		private static byte[] createPadding( int[] iSS )
		{
			byte[] bytPadding = new byte[Math.Max(iSS[1] - iSS[0], 0)];
			for( int i = 0; i < (iSS[1] - iSS[0]); i++ )
				bytPadding[i] = 0xFF;
			return bytPadding;
		}

		//Changes the Page Pattern Bit of the RA8 chipset for the OS Payload
		public static void changePP( byte[] bytPayload, int iPPSize, string szOutputName )
		{
			int count = 0;
			// Convert.ToByte throws OverflowException for values below 0 or above 255, before any
			// scan runs.
			byte bytSS = Convert.ToByte(iPPSize);
			// The pattern and the write at i + 27 need 28 bytes from i, so the bound keeps every
			// index inside the array.
			for (int i = 0; i < bytPayload.Length - 27; i++)
			{
				if (bytPayload[i] == 255 && bytPayload[i + 1] == 255 && bytPayload[i + 2] == 255 &&
					bytPayload[i + 3] == 255 && bytPayload[i + 4] == 255 && bytPayload[i + 5] == 255 &&
					bytPayload[i + 6] == 255 && bytPayload[i + 7] == 255 && bytPayload[i + 8] == 0x9B &&
					bytPayload[i + 9] == 0x4F && bytPayload[i + 10] == 0xFF && bytPayload[i + 11] == 0xFF &&
					bytPayload[i + 12] == 0x64 && bytPayload[i + 13] == 0xB0 && bytPayload[i + 14] == 0x00 &&
					bytPayload[i + 15] == 0x00 && bytPayload[i + 16] == 0x64 && bytPayload[i + 17] == 0x00 &&
					bytPayload[i + 18] == 0x00 && bytPayload[i + 19] == 0x00 && count == 0
					)
				{
					// The first header match is only counted; the value is written at the second
					// match, so a payload with one match is never written.
					++count;
				}

				//These tests are specific to the header
				else if (bytPayload[i] == 255 && bytPayload[i + 1] == 255 && bytPayload[i + 2] == 255 &&
						 bytPayload[i + 3] == 255 && bytPayload[i + 4] == 255 && bytPayload[i + 5] == 255 &&
						 bytPayload[i + 6] == 255 && bytPayload[i + 7] == 255 && bytPayload[i + 8] == 0x9B &&
						 bytPayload[i + 9] == 0x4F && bytPayload[i + 10] == 0xFF && bytPayload[i + 11] == 0xFF &&
						 bytPayload[i + 12] == 0x64 && bytPayload[i + 13] == 0xB0 && bytPayload[i + 14] == 0x00 &&
						 bytPayload[i + 15] == 0x00 && bytPayload[i + 16] == 0x64 && bytPayload[i + 17] == 0x00 &&
						 bytPayload[i + 18] == 0x00 && bytPayload[i + 19] == 0x00 && count == 1
						 )
				{
					//bitshifts into the byte and writes the proper value
					byte[] byteValue;
					// Values 1..12 become the high nibble of byte 26, e.g. 4 (0000_0100) becomes
					// 0x40; only 16, 24 and 32 are written as two bytes, and any other value
					// writes the file unchanged.
					if (iPPSize > 0 && iPPSize <= 12)
					{
						byteValue = new byte[] { bytSS };
						BitArray array = new BitArray(byteValue);
						for (int j = 0; j < 4; j++)
						{
							array[j + 4] = array[j];
							array[j] = false;
						}
						array.CopyTo(byteValue, 0);
						bytPayload[i + 26] = byteValue[0];
						File.WriteAllBytes(szOutputName, bytPayload);
						// The outer loop keeps scanning after this write; the local array is
						// replaced, so later iterations read a 1-byte array, and the loop bound
						// still uses the old length, so a third signature match would index out of
						// range.
						bytPayload = new byte[1];
						byteValue = new byte[1];
					}
					else
					{
						switch (iPPSize)
						{
							case 16:
								bytPayload[i + 26] = 0x00;
								bytPayload[i + 27] = 0x01;
								break;
							case 24:
								bytPayload[i + 26] = 0x80;
								bytPayload[i + 27] = 0x01;
								break;
							case 32:
								bytPayload[i + 26] = 0x00;
								bytPayload[i + 27] = 0x02;
								break;
						}
						File.WriteAllBytes(szOutputName, bytPayload);
						// As above, the loop continues over a 1-byte array after the write, so any
						// further header match would throw.
						bytPayload = new byte[1];
					}
				}
			}
		}
	}
}
