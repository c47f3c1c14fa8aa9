/*
 * Builds a zip package on disk from a ProjectDetailsPortable. CreateInputFile opens the archive
 * and writes a content-types entry, then an encrypted InputFileCheck.xml, then each distinct image
 * used by image-answer entries, then three plain XML serializations: the header definition, the
 * input options and the whole project. The definition from CreateInputFileDefinition has to exist
 * before WriteInputFileCheck runs, because its random Key seeds the encryption key and its date,
 * user and project name are copied into the check record. An exception in CreateInputFile is shown
 * in a message box and turns into a false result, while AddFileToPackage reports its own failures
 * and lets packaging go on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;
using VeldaTro.Britenix.Portable.Library;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace VeldaTro.Britenix.Program
{
  public class CreateInput
  {
    public static bool CreateInputFile(ProjectDetailsPortable Pdp, string strInputFileName)
    {
      try
      {
        using (FileStream fsOut = new FileStream(strInputFileName, FileMode.Create))
        {
          using (ZipArchive archive = new ZipArchive(fsOut, ZipArchiveMode.Create))
          {
            string strOpenXML = @"<Types xmlns = ""http://schemas.openxmlformats.org/package/2006/content-types"">";
            strOpenXML += Environment.NewLine + @"<Default Extension = ""xml"" ContentType = """"/>";
            strOpenXML += Environment.NewLine + @"<Default Extension = ""jpg"" ContentType = """"/>";
            strOpenXML += Environment.NewLine + @"<Default Extension = ""wmv"" ContentType = """"/>";
            strOpenXML += Environment.NewLine + @"</Types>";
            using (StreamWriter sw = new StreamWriter(archive.CreateEntry(@"[Content_Types].xml").Open()))
            {
              sw.Write(strOpenXML);
            }

            // i follows the foreach position, so Pdp.Entries[i] is the same entry as ety; it
            // starts at -1 because it is incremented before use.
            int i = -1;

            InputFileDefinition ifd = CreateInputFileDefinition(Pdp);
            WriteInputFileCheck(Pdp, ifd, archive);

            // Pictures are de-duplicated by file name only, so C:\a\x.jpg and D:\b\x.jpg produce a
            // single entry x.jpg holding the first file.
            List<string> lstPictures = new List<string>();
            foreach (Entry ety in Pdp.Entries)
            {
              i++;
              if (ety.AnswerType == AnswerType.IMAGE)
              {
                // The cast throws InvalidCastException if an IMAGE entry is not a QuestionEntry,
                // and the outer catch then reports it.
                QuestionEntry q = (QuestionEntry)Pdp.Entries[i];
                if (q.strPictureFullPath != null)
                {
                  string strFileName = Path.GetFileName(q.strPictureFullPath);
                  if (!lstPictures.Contains(strFileName))
                  {
                    AddFileToPackage(@q.strPictureFullPath, strFileName, archive);
                    lstPictures.Add(strFileName);
                  }
                }
              }
            }


            // Each XML document is serialized into memory first, rewound to position 0 and then
            // copied into a newly created archive entry.
            MemoryStream ms = new MemoryStream();
            StreamWriter sr = new StreamWriter(ms);
            XmlSerializer xser = new XmlSerializer(typeof(InputFileDefinition));
            xser.Serialize(sr, ifd);

            ms.Seek(0, SeekOrigin.Begin);
            using (Stream fs = archive.CreateEntry(@"InputFileHeader.xml").Open())
            {
              ms.CopyTo(fs);
            }
            ms.Close();

            ms = new MemoryStream();
            XmlWriterSettings set = new XmlWriterSettings();
            // Entitize writes line breaks inside text values as character references, so they come
            // back unchanged when the XML is read.
            set.NewLineHandling = NewLineHandling.Entitize;
            set.Indent = true;
            set.CloseOutput = true;
            XmlWriter xmlwriter = XmlWriter.Create(ms, set);
            XmlSerializer xser2 = new XmlSerializer(typeof(InputFileOptions));
            xser2.Serialize(xmlwriter, Pdp.ifo);

            ms.Seek(0, SeekOrigin.Begin);
            using (Stream fs = archive.CreateEntry(@"InputFileOptions.xml").Open())
            {
              ms.CopyTo(fs);
            }
            ms.Close();

            ms = new MemoryStream();
            XmlWriterSettings ppset = new XmlWriterSettings();
            ppset.NewLineHandling = NewLineHandling.Entitize;
            ppset.CloseOutput = true;
            ppset.Indent = true;
            XmlWriter ppmain = XmlWriter.Create(ms, ppset);
            // GetExtraTypes supplies the extra types XmlSerializer must know for objects whose
            // runtime type differs from the declared one, such as the QuestionEntry subclasses
            // inside Entries.
            XmlSerializer ppserializer = new XmlSerializer(typeof(ProjectDetailsPortable), General.GetExtraTypes());
            ppserializer.Serialize(ppmain, Pdp);
            ms.Seek(0, SeekOrigin.Begin);
            using (Stream fs = archive.CreateEntry(@"ProjectMain.xml").Open())
            {
              ms.CopyTo(fs);
            }
            ms.Close();

          }
        }

      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }
    /// <summary>
    /// The 32 bytes from GetNonZeroBytes become Key, which WriteInputFileCheck clones and partly
    /// overwrites to form its AES key; DateCreated is local time.
    /// </summary>
    public static InputFileDefinition CreateInputFileDefinition(ProjectDetailsPortable Pdp)
    {
      System.Security.Cryptography.RNGCryptoServiceProvider xx = new System.Security.Cryptography.RNGCryptoServiceProvider();
      byte[] xtest = new byte[32];
      xx.GetNonZeroBytes(xtest);
      InputFileDefinition ifd = new InputFileDefinition()
      {
        Version = "QPSMR Input V1",
        ProjectName = Pdp.ProjectName,
        UserCreated = Environment.UserName,
        DateCreated = DateTime.Now,
        Key = xtest
      };

      return ifd;
    }
    /// <summary>
    /// Encrypts a serialized InputFileCheck with AES and stores the ciphertext uncompressed. The
    /// key is ifd.Key with selected bytes taken from IV_Key, and the IV is IV_IV with two bytes
    /// swapped and one replaced, at offsets picked from key bytes through the Pdp.InputFileWhich
    /// table.
    /// </summary>
    public static void WriteInputFileCheck(ProjectDetailsPortable Pdp, InputFileDefinition ifd, ZipArchive archive)
    {
      byte save;
      int i;

      byte[] IV_Key;
      byte[] IV_IV;
      InputGeneral.GetInputInfo(Pdp, out IV_Key, out IV_IV);

      InputFileCheck ifc = new InputFileCheck();
      string strProject;
      string strSurvey;
      string strLocality;
      PackagePortable.GetProjectNames(Pdp, out strProject, out strSurvey, out strLocality);
      ifc.EntryLength = Pdp.Entries.Count;
      ifc.DateCreated = ifd.DateCreated;
      ifc.ProjectName = ifd.ProjectName;
      ifc.UserCreated = ifd.UserCreated;
      ifc.Name1 = strProject;
      ifc.Name2 = strSurvey;
      ifc.Name3 = strLocality;

      // Cloned so that ifd.Key, which is serialized into the header later, keeps its original
      // random bytes.
      byte[] IV_XChange = (byte[])ifd.Key.Clone();
      int IV_XTotal = IV_XChange.Length;

      // Start offset is one key byte modulo an InputFileWhich value, then every sixth byte is
      // replaced. With i = 1 and 32 bytes, j runs 3, 9, 15, 21, 27, so bytes 2, 8, 14, 20, 26 take
      // IV_Key[4], IV_Key[10], IV_Key[16], IV_Key[22], IV_Key[28].
      i = IV_XChange[Pdp.InputFileWhich[0]] % Pdp.InputFileWhich[1];
      for (int j = i + 2; j < IV_XTotal - 3; j = j + 6)
      {
        IV_XChange[j - 1] = IV_Key[(j + 1)];
      }

      // Swaps IV_IV bytes i+1 and i+3; both must fall inside IV_IV, otherwise an
      // IndexOutOfRangeException ends packaging through CreateInputFile's catch.
      i = IV_XChange[Pdp.InputFileWhich[2]] % Pdp.InputFileWhich[5];
      save = IV_IV[(i + 1)];
      IV_IV[(i + 1)] = IV_IV[(i + 3)];
      IV_IV[(i + 3)] = save;

      i = IV_XChange[Pdp.InputFileWhich[4]] % Pdp.InputFileWhich[3];
      // Copies the IV_Key byte at i+14 into IV_IV at i+2, so IV_Key must have at least i+15 bytes.
      IV_IV[(i + 2)] = IV_Key[(i + 14)];

      AesCryptoServiceProvider csp1 = new AesCryptoServiceProvider();
      csp1.KeySize = EntryConstants.KeySizePackage;
      csp1.BlockSize = EntryConstants.BlockSizePackage;
      // The AES provider rejects a key or IV of illegal length; the 32-byte Key from
      // CreateInputFileDefinition gives a 256-bit key.
      csp1.Key = IV_XChange;
      csp1.IV = IV_IV;
      csp1.Padding = PaddingMode.PKCS7;
      MemoryStream ms = new MemoryStream();
      CryptoStream cs = new CryptoStream(ms, csp1.CreateEncryptor(), CryptoStreamMode.Write);
      XmlWriterSettings set = new XmlWriterSettings();
      set.NewLineHandling = NewLineHandling.Entitize;
      set.CloseOutput = true;

      XmlWriter xmlwriter = XmlWriter.Create(cs, set);

      XmlSerializer xser = new XmlSerializer(typeof(InputFileCheck));

      xser.Serialize(xmlwriter, ifc);
      // FlushFinalBlock writes the PKCS7-padded last block; without it ms.ToArray would lack the
      // trailing ciphertext.
      cs.FlushFinalBlock();

      var arByte = ms.ToArray();
      ms.Close();

      // NoCompression stores the ciphertext bytes unchanged in the entry.
      using (BinaryWriter bw = new BinaryWriter(archive.CreateEntry(@"InputFileCheck.xml", System.IO.Compression.CompressionLevel.NoCompression).Open()))
      {
        bw.Write(arByte, 0, arByte.Length);
        bw.Flush();
      }
    }
    /// <summary>
    /// Copies one file into the archive under a URI-escaped name, so a space becomes %20. The entry
    /// is created before the source is opened, so if opening fails, an empty entry stays behind, a
    /// message is shown and the caller carries on.
    /// </summary>
    public static void AddFileToPackage(string strFileToAdd, string strNameToUse, ZipArchive archive)
    {
      try
      {
        string strNameOnly = Uri.EscapeDataString(strNameToUse);
        ZipArchiveEntry ent1 = archive.CreateEntry(strNameOnly);

        using (FileStream fs = new FileStream(strFileToAdd, FileMode.Open, FileAccess.Read))
        {
          using (var output = ent1.Open())
          {
            fs.CopyTo(output);
          }
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message, AllTexts.INF_Banner_Request, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
