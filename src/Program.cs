/*
 * Command-line sender for declaration files in a configured folder, followed by processing of
 * confirmation (UPO) files. With three arguments and "Wysylka" first, the second argument picks
 * one of four sending modes and the third is the amount. Each file in the folder is then sent to
 * the web service, its answer is printed and handed to ReturnUPO, and the file is deleted. The
 * signed-archive mode first zips all XML files, launches a signing program and waits on message
 * boxes for the user. Main then walks the UPO folder, unless an earlier step returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;

namespace Cynotra
{
    class Program
    {
        /// <summary>
        /// A single client and request object are shared by every send; Dokument is overwritten
        /// before each call.
        /// </summary>
        static Cynotra.e_DeklaracjeServiceReference.UslugiUBDClient e_dek = new e_DeklaracjeServiceReference.UslugiUBDClient("UslugiUBDPort");
        static Cynotra.e_DeklaracjeServiceReference.DokumentPytanie dokPyt1 = new e_DeklaracjeServiceReference.DokumentPytanie();
        static Cynotra.e_DeklaracjeServiceReference.PobierzUpoPytanie pobUpo1 = new e_DeklaracjeServiceReference.PobierzUpoPytanie();
       
        static void Main(string[] args)
        {
            // Under Mono a WCF call made on a thread that holds the WinForms synchronization context
            // (installed by the first message box) now and then waits for its reply until it times out.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // Created before sending, so the same instance saves the answers and later checks the
            // UPO files.
            ReturnUPO returnUpo = new ReturnUPO();
            // Any other argument list skips sending and goes straight to the UPO checks.
            if (args.Length == 3)
            {
                if (args[0] == "Wysylka")
                {

                    String whichSend = args[1];
                    String amount = args[2];
                    String text = "";
                    var path = SettingsDeklaracje.Default.deklaracjePath;
                    try
                    {
                       

                        // The query is not a snapshot: the foreach below lists the folder again.
                        // In the signed-archive mode it therefore sends what signing left there,
                        // not the original XML files.
                        IEnumerable<string> deklaracje = Directory.EnumerateFiles(path);

                        if (whichSend == "WyslijPodpisany")
                        {
                            // Process.Start does not wait, so this first box must be confirmed
                            // before the signing program even starts, and the second box is what
                            // holds the program while the user signs.
                            MessageBox.Show(new Form { TopMost = true }, "W programie proCentrum SmartSign podpisz wszystkie deklaracje z pliku, a następnie zamnknij program i kliknij OK", "Podpisz plik");
                            Process.Start(SettingsDeklaracje.Default.signatureProgramPath);
                            MessageBox.Show("Zakończ podpisywanie", "Podpisz plik");
                        }
                        if (whichSend == "WyslijZbiorczyPodpisany")
                        {
                            // Zips every *.xml file into one archive and deletes the originals; an
                            // empty result means there were no *.xml files.
                            var zipPath=ZipAllDeclaration(path);
                            if (zipPath == "")
                            {
                                MessageBox.Show(new Form { TopMost = true },"Nie potrafie spakować pliku");
                                // Returning here also skips the UPO checks at the end of Main.
                                return;
                            }
                            // Polls File.Exists at most 3000 times with no pause, then goes on
                            // whether or not the file exists; ZipFileReplace has already saved the
                            // archive by then.
                            int i = 0;
                            while(!File.Exists(zipPath) && i<3000)
                            {
                                i++;
                            }
                            MessageBox.Show(new Form { TopMost = true },"W programie do podpisywania plików podpisz wszystkie deklaracje z pliku, " + zipPath + " a następnie zamnknij program i kliknij OK", "Podpisz plik");

                            
                            
                            // Three signing programs are tried in turn: a fixed install path, a
                            // second fixed path given explicit XAdES BES and SHA-256 options, then
                            // the configured path. If none exists, the user signs by hand.
                            var signaturePath = @"C:\Program Files (x86)\Certum\SimplySign Desktop\proCertum SmartSign\proCertumSmartSign.exe";
                            if (File.Exists(signaturePath))
                            {
                                Process.Start(signaturePath,"-s \"" + zipPath + "\"");
                            }
                            else
                            {
                                signaturePath = @"C:\Program Files (x86)\PWPWsign5\PWPWSign5.exe";
                                if(File.Exists(signaturePath))
                                {
                                    Process.Start(signaturePath, "-sign -format xades -variant BES -typ Opakowujacy -hash sha256 -cert 0  -f \"" + zipPath + "\"");
                                }
                                else
                                {
                                    signaturePath = SettingsDeklaracje.Default.signatureProgramPath;
                                    if (File.Exists(signaturePath))
                                    {
                                        Process.Start(signaturePath, "-s \"" + zipPath + "\"");
                                    }
                                    else
                                    {
                                        MessageBox.Show("Nie znaleziono programu do podpisywania - podpisz samodzielnie i daj ok", "Podpisz plik");
                                    }

                                }
                            }
                            // Process.Start returns at once, so this box is the only wait for
                            // signing to finish.
                            MessageBox.Show("Jeśli już podpisałeś plik to naciśnik ok - aby wysłać plik.", "Wyślij plik");
                            // With nothing that the signing program wrote beside the archive, the
                            // declarations go back to the folder and nothing is sent.
                            if (!Directory.EnumerateFiles(path).Any(f => f.StartsWith(zipPath) && f != zipPath))
                            {
                                // Unpacking the archive into the folder and removing it restores
                                // the XML files that ZipAllDeclaration deleted.
                                using (var zip = Ionic.Zip.ZipFile.Read(zipPath))
                                {
                                    zip.ExtractAll(path);
                                }
                                File.Delete(zipPath);
                                MessageBox.Show("Plik " + zipPath + " nie został podpisany - deklaracje nie zostały wysłane.", "Błąd wysyłki");
                                // Returning here ends Main, so the UPO checks below do not run.
                                return;
                            }
                            // Removes every .zip in the folder, including the unsigned archive, so
                            // that archive is not sent by the loop below.
                            DeleteZipDeclaration(path);
                        }
                        if (deklaracje.Any())
                        {
                            foreach (var deklaracja in deklaracje)
                            {
                                // A file whose full path contains "dokument.ini" anywhere is
                                // skipped and kept.
                                if (deklaracja.Contains("dokument.ini")) continue;
                                // A mode name not matched here sends nothing and deletes nothing
                                // for any file.
                                switch (whichSend)
                                {
                                    case "WyslijNiepodpisany":
                                        // Both unsigned modes go through
                                        // WyslijNiepodpisanyDokumentZbiorczy; they differ only in
                                        // whether the declaration is zipped before being embedded.
                                        PrepareXmlToSend_WyslijNiepodpisany prepareWyslijN = new PrepareXmlToSend_WyslijNiepodpisany(deklaracja, "Pojedynczy", amount);
                                        // XDocument.ToString() returns the elements without the
                                        // XML declaration, so the text sent starts at the root
                                        // element.
                                        text = prepareWyslijN.WyslijNiepodpisanyDokument("Pojedynczy").ToString();

                                        dokPyt1.Dokument = XmlToByte(text);

                                        e_DeklaracjeServiceReference.DokumentOdpowiedz answer = e_dek.WyslijNiepodpisanyDokumentZbiorczy(dokPyt1);
                                        WriteOnConsole(deklaracja, answer);

                                        // Stripping the folder and every backslash leaves the bare
                                        // name, e.g. folder C:\dek and file C:\dek\a.xml give
                                        // a.xml.
                                        var file = deklaracja.Replace(path, "").Replace(@"\", "");


                                        returnUpo.SaveUpoDataToXml(answer, file);

                                        // The file is deleted only after the call returns. An
                                        // exception from the service leaves the file for the next
                                        // run and ends the whole loop through the catch below.
                                        File.Delete(deklaracja);

                                        break;
                                    case "WyslijPodpisany":
                                        // Signed modes send the file text as it stands, read as
                                        // text and re-encoded as UTF-8 by XmlToByte.
                                        dokPyt1.Dokument = XmlToByte(File.ReadAllText(deklaracja));

                                        e_DeklaracjeServiceReference.DokumentOdpowiedz answer1 = e_dek.WyslijDokumentZbiorczy(dokPyt1);
                                        WriteOnConsole(deklaracja, answer1);

                                        file = deklaracja.Replace(path, "").Replace(@"\", "");

                                        returnUpo.SaveUpoDataToXml(answer1, file);

                                        File.Delete(deklaracja);
                                        break;
                                    case "WyslijZbiorczyNiepodpisany":
                                        PrepareXmlToSend_WyslijNiepodpisany prepareWyslijNZ = new PrepareXmlToSend_WyslijNiepodpisany(deklaracja, "Zbiorczy", amount);
                                        text = prepareWyslijNZ.WyslijNiepodpisanyDokument("Zbiorczy").ToString();

                                        dokPyt1.Dokument = XmlToByte(text);

                                        e_DeklaracjeServiceReference.DokumentOdpowiedz answer2 = e_dek.WyslijNiepodpisanyDokumentZbiorczy(dokPyt1);
                                        WriteOnConsole(deklaracja, answer2);

                                        var file1 = deklaracja.Replace(path, "").Replace(@"\", "");


                                        returnUpo.SaveUpoDataToXml(answer2, file1);

                                        File.Delete(deklaracja);

                                        break;
                                    case "WyslijZbiorczyPodpisany":
                                        // In this mode the loop sends each file left after
                                        // DeleteZipDeclaration, which includes the signer's
                                        // output.
                                        dokPyt1.Dokument = XmlToByte(File.ReadAllText(deklaracja));

                                        e_DeklaracjeServiceReference.DokumentOdpowiedz answer3 = e_dek.WyslijDokumentZbiorczy(dokPyt1);
                                        WriteOnConsole(deklaracja, answer3);

                                        file1 = deklaracja.Replace(path, "").Replace(@"\", "");

                                        returnUpo.SaveUpoDataToXml(answer3, file1);

                                        File.Delete(deklaracja);
                                        break;
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Brak plików do wysłania.", "Błąd wysyłki");
                        }
                    }
                    catch (DirectoryNotFoundException error)
                    {
                        MessageBox.Show(path + " brak folderu o podanej lokalizacji.\n"+ error.Message, "Błąd wysyłki");
                    }
                    catch (ArgumentException)
                    {
                        // EnumerateFiles throws ArgumentException for an empty or malformed path,
                        // but any other ArgumentException raised in the block also ends up with
                        // this message.
                        MessageBox.Show(string.Format("{0} brak folderu o podanej lokalizacji.", path), "Błąd wysyłki");
                    }
                    catch (Exception error)
                    {
                        // Any other failure, a service error mid-loop included, stops sending the
                        // remaining files.
                        MessageBox.Show("Sprawdź czy klucz jest podpięty, lub sprawdź ustawienia dla podpisu w Axelu."+error.ToString(), "Błąd klucza");
                    }
                }

            }
            // This part runs for every invocation that gets this far, with or without the sending
            // arguments.
            var upoPath = SettingsDeklaracje.Default.upoPath;
            try
            {
                foreach (string plikUpo in Directory.EnumerateFiles(upoPath, "*.upo"))
                {
                    // For a name ending in .upo the Replace normally changes nothing, so both
                    // arguments are the same path.
                    returnUpo.CheckState(plikUpo, plikUpo.Replace(".upo.chk", ".upo"));
                }

            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show(string.Format("{0} brak folderu o podanej lokalizacji.", upoPath), "Błąd wysyłki");
                // A missing UPO folder also skips the second loop; other errors fall through to
                // it.
                return;
            }
            catch (Exception error)
            {
                MessageBox.Show("Nastąpił błąd:" + error.ToString(), "Błąd wysyłki");
            }

            try
            {
                foreach (string plikUpo in Directory.EnumerateFiles(upoPath, "*.upo.chk"))
                {
                    // Each .upo.chk file is checked against its .upo name, e.g. x.upo.chk with
                    // x.upo. It is deleted only after CheckState returns; if CheckState throws,
                    // the file stays and the loop ends.
                    returnUpo.CheckState(plikUpo, plikUpo.Replace(".upo.chk", ".upo"));

                    File.Delete(plikUpo);
                }

            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show(string.Format("{0} brak folderu o podanej lokalizacji.", upoPath), "Błąd wysyłki");
            }
            catch (Exception error)
            {
                MessageBox.Show("Nastąpił błąd:" + error.ToString(), "Błąd wysyłki");
            }
        }
        /// <summary>
        /// Prints the service's reference number, status and status text for one file.
        /// </summary>
        static void WriteOnConsole(string deklaracja, e_DeklaracjeServiceReference.DokumentOdpowiedz answer)
        {
            Console.WriteLine("Deklaracja:{0}", deklaracja);
            Console.WriteLine("Numer Referencyjny:{0}", answer.refId);
            Console.WriteLine("Status:{0}", answer.status);
            Console.WriteLine("Status Opis:{0}", answer.statusOpis);
            Console.WriteLine("--------------------------------------------");
        }

        static string[] AllDocuments(string path)
        {
            // Unlike EnumerateFiles, GetFiles reads the whole listing into an array at once.
            return Directory.GetFiles(path);
        }


        /// <summary>
        /// Przerabia Byte[] na plik.
        /// </summary>
        /// <param name="fileName">Nazwa i Ścieżka pliku.</param>
        /// <param name="byteArray">Tablica byte[]</param>
        /// <returns>Plik</returns>
        static bool ByteArrayToFile(string fileName, byte[] byteArray)
        {
            // FileMode.Create replaces an existing file; any failure is printed and reported as
            // false rather than thrown.
            try
            {
                using (var fs = new FileStream(fileName, FileMode.Create, System.IO.FileAccess.Write))
                {

                    fs.Write(byteArray, 0, byteArray.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception caught in process: {0}", ex);
                return false;
            }
        }

        /// <summary>
        /// Zamienia xml na array byte.
        /// </summary>
        /// <param name="xml">plik</param>
        /// <returns>array Byte</returns>
        private static byte[] XmlToByte(string xml)
        {
            // Encoding.UTF8.GetBytes adds no byte-order mark, so the bytes begin with the first
            // character of the text.
            return Encoding.UTF8.GetBytes(xml);

        }
        /// <summary>
        /// All *.xml files go into one archive named after the first, e.g. a.xml.zip. The originals
        /// are deleted only after the archive is saved, and a folder with no XML files gives an
        /// empty string.
        /// </summary>
        static string ZipAllDeclaration(string folderPath)
        {
            var xmlDeklaracje = Directory.EnumerateFiles(folderPath, "*.xml").ToArray();
            if(xmlDeklaracje.Any())
            {
                PrepareXmlToSend_WyslijPodpisany prepare = new PrepareXmlToSend_WyslijPodpisany();
                string zipName = prepare.ZipFileReplace(xmlDeklaracje);
                foreach (var deklaracja in xmlDeklaracje)
                {
                    File.Delete(deklaracja);
                }
                return zipName;
            }
            return "";
        }
        static void DeleteZipDeclaration(string folderPath)
        {
            // Deletes every .zip file in the folder, not only the one that ZipAllDeclaration made.
            var zipDeklaracje = Directory.EnumerateFiles(folderPath, "*.zip");
            if (zipDeklaracje.Any())
            {
                foreach (var deklaracja in zipDeklaracje)
                {
                    File.Delete(deklaracja);
                }
            }
        }
    }
}
