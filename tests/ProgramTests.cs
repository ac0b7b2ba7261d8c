/*
 * Runs the program end to end through its entry point against a gateway stub in the same process,
 * which listens at the program's configured endpoint, and gives each test its own temp folder with
 * deklaracje and upo subfolders that the settings point to. Run calls Main while a WinForms timer
 * closes the modal message boxes it opens and records their captions and texts; when the callback
 * returns false, the box stays open until a condition holds, such as the signing program having
 * written its file. After a run, the tests read the .upo files the program wrote, look up by refId
 * the Document the gateway stored, and check what was actually sent. Tests run one at a time
 * because they share the static gateway, the settings object and the process working directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Cynotra;
using Cynotra.e_DeklaracjeServiceReference;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The sends and receipt checks through Program.Main, against the gateway stand-in at the
    /// address that the program's config names. Needs an X display (xvfb-run) and MONO_IOMAP=all.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Started once for all tests at the host and port of the client's UslugiUBDPort endpoint;
        /// the Gateway constructor keeps only scheme, host and port as its listener prefix, so any
        /// path at that address reaches it.
        /// </summary>
        static readonly Gateway.Gateway gateway = new Gateway.Gateway(new UslugiUBDClient("UslugiUBDPort").Endpoint.Address.Uri.ToString());
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string declaration = Path.Combine(bin, "Deklaracja.xml");

        /// <summary>
        /// A fresh folder for each test, because xUnit builds a new instance for every test;
        /// Dispose deletes it with everything the program wrote.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly string deklaracje;
        readonly string upo;

        public ProgramTests()
        {
            deklaracje = Directory.CreateDirectory(Path.Combine(root, "deklaracje")).FullName;
            upo = Directory.CreateDirectory(Path.Combine(root, "upo")).FullName;
            // SettingsDeklaracje.Default is one object shared by all tests, so every constructor
            // resets the three paths that the tests overwrite.
            SettingsDeklaracje.Default.deklaracjePath = deklaracje;
            SettingsDeklaracje.Default.upoPath = upo;
            SettingsDeklaracje.Default.signatureProgramPath = Path.Combine(bin, "Signer.exe");
            // Zbiorczy zips to temp.zip in the working directory.
            Environment.CurrentDirectory = root;
        }

        public void Dispose()
        {
            // The working directory is moved back to bin before root is deleted, because it still
            // points into root.
            Environment.CurrentDirectory = bin;
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Runs Program.Main; each message box is closed once answer(caption) holds, and is
        /// returned as "caption: text".
        /// </summary>
        static List<string> Run(Func<string, bool> answer, params string[] args)
        {
            List<string> boxes = new List<string>();
            // A WinForms timer ticks through the message loop that a modal message box runs while
            // Main is blocked inside it, so the handler can find and close the box on that same
            // thread.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the open forms first, because closing one changes
                    // Application.OpenForms while the loop is running.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal && form.Visible).ToList())
                    {
                        if (!answer(box.Text)) continue;
                        // The box's text comes from the non-public msgbox_text field of Mono's
                        // message-box form; where that field is missing, GetField gives null and
                        // GetValue throws.
                        boxes.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                // Runs the program's entry point on this thread with the given arguments; with no
                // arguments, as in ReceiptCheck, the program does the receipt check.
                typeof(SettingsDeklaracje).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            return boxes;
        }

        static string Value(string upoFile, string name)
        {
            // Elements are matched by local name, so namespaces do not matter; Single throws, and
            // the test fails, if the .upo has no element of that name or has several.
            return XDocument.Load(upoFile).Descendants().Single(e => e.Name.LocalName == name).Value;
        }

        /// <summary>The document that the gateway got for the refId in this .upo, whose status is 200.</summary>
        Gateway.Document Accepted(string upoFile)
        {
            string path = Path.Combine(upo, upoFile);
            // The refId in the program's .upo must be one that the gateway handed out, or the
            // indexer throws KeyNotFoundException.
            Gateway.Document sent = gateway.Documents[Value(path, "refId")];
            Assert.Equal("200", Value(path, "Status"));
            Assert.Equal(sent.StatusOpis, Value(path, "StatusOpis"));
            return sent;
        }

        [Fact]
        public void WyslijNiepodpisany_SendsEveryDeclarationButDokumentIni()
        {
            File.Copy(declaration, Path.Combine(deklaracje, "a.xml"));
            File.Copy(declaration, Path.Combine(deklaracje, "b.xml"));
            // dokument.ini must be neither sent nor deleted: it is the only file left at the end,
            // while a.xml and b.xml are removed once they are sent.
            File.WriteAllText(Path.Combine(deklaracje, "dokument.ini"), "");

            // 1000 is the amount that must come back as the Kwota of the authorising data checked
            // below, and a successful run must show no box at all.
            Assert.Empty(Run(caption => true, "Wysylka", "WyslijNiepodpisany", "1000"));

            Assert.Equal(new[] { "dokument.ini" }, Directory.GetFiles(deklaracje).Select(Path.GetFileName));
            foreach (string name in new[] { "a.xml.upo", "b.xml.upo" })
            {
                XElement sent = XDocument.Load(new MemoryStream(Accepted(name).Data)).Root;
                Assert.Equal("1000", sent.Elements().Single(e => e.Name.LocalName == "Kwota").Value);
            }
        }

        [Fact]
        public void WyslijZbiorczyNiepodpisany_SendsTheDeclarationZipped()
        {
            File.Copy(declaration, Path.Combine(deklaracje, "a.xml"));

            Assert.Empty(Run(caption => true, "Wysylka", "WyslijZbiorczyNiepodpisany", "1000"));

            Assert.Empty(Directory.GetFiles(deklaracje));
            XElement sent = XDocument.Load(new MemoryStream(Accepted("a.xml.upo").Data)).Root;
            // The Dokument element of the authorising data holds the zip in Base64, and its single
            // entry must be the declaration under its own file name.
            byte[] zip = Convert.FromBase64String(sent.Elements().Single(e => e.Name.LocalName == "Dokument").Value);
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
            {
                Assert.Equal("a.xml", archive.Entries.Single().FullName);
            }
        }

        [Fact]
        public void WyslijZbiorczyPodpisany_SendsWhatTheSigningProgramWrote()
        {
            File.Copy(declaration, Path.Combine(deklaracje, "a.xml"));
            File.Copy(declaration, Path.Combine(deklaracje, "b.xml"));
            string[] declarations = { "a.xml", "b.xml" };
            // Nothing signed: the declarations stay and nothing is sent.
            SettingsDeklaracje.Default.signatureProgramPath = Path.Combine(root, "brak.exe");
            // Last is used because other boxes can come before the send error; with no signing
            // program nothing is sent, so no .upo is written.
            Assert.StartsWith("Błąd wysyłki: Plik ", Run(caption => true, "Wysylka", "WyslijZbiorczyPodpisany", "1000").Last());
            Assert.Equal(declarations, Directory.GetFiles(deklaracje).Select(Path.GetFileName).OrderBy(name => name));
            Assert.Empty(Directory.GetFiles(upo));

            SettingsDeklaracje.Default.signatureProgramPath = Path.Combine(bin, "Signer.exe");
            string signed = null;
            // Every box but 'Wyślij plik' is closed at once; that box stays open, tick after tick,
            // until Signer.exe has written exactly one .XAdES into deklaracje, whose text is kept
            // (SingleOrDefault throws if there are two).
            List<string> boxes = Run(caption => caption != "Wyślij plik" || (signed = Directory.GetFiles(deklaracje, "*.XAdES").Select(File.ReadAllText).SingleOrDefault()) != null,
                "Wysylka", "WyslijZbiorczyPodpisany", "1000");

            // Exactly two boxes, the signing prompt first and the sending prompt second.
            Assert.Equal(new[] { "Podpisz plik", "Wyślij plik" }, boxes.Select(box => box.Split(':')[0]));
            Assert.Empty(Directory.GetFiles(deklaracje));
            // The gateway must have received the signed file exactly as Signer wrote it, compared
            // here as UTF-8 text.
            Assert.Equal(signed, Encoding.UTF8.GetString(Accepted(Path.GetFileName(Directory.GetFiles(upo).Single())).Data));
            // Signer put the file it was given, here the zip of both declarations, into its
            // ds:Object in Base64.
            byte[] zip = Convert.FromBase64String(XDocument.Parse(signed).Descendants().Single(e => e.Name.LocalName == "Object").Value);
            using (ZipArchive archive = new ZipArchive(new MemoryStream(zip)))
            {
                Assert.Equal(declarations, archive.Entries.Select(entry => entry.FullName).OrderBy(name => name));
            }
        }

        [Fact]
        public void WyslijPodpisany_SendsSignedFilesAsTheyAre()
        {
            string unsigned = Path.Combine(root, "a.xml");
            File.Copy(declaration, unsigned);
            // The file is signed beforehand outside deklaracje, so the program finds only a signed
            // a.xml.XAdES and no unsigned declaration.
            Process.Start(SettingsDeklaracje.Default.signatureProgramPath, "-s \"" + unsigned + "\"").WaitForExit();
            File.Move(unsigned + ".XAdES", Path.Combine(deklaracje, "a.xml.XAdES"));
            string signed = File.ReadAllText(Path.Combine(deklaracje, "a.xml.XAdES"));

            List<string> boxes = Run(caption => true, "Wysylka", "WyslijPodpisany", "1000");

            Assert.Equal(new[] { "Podpisz plik", "Podpisz plik" }, boxes.Select(box => box.Split(':')[0]));
            Assert.Empty(Directory.GetFiles(deklaracje));
            Assert.Equal(signed, Encoding.UTF8.GetString(Accepted("a.xml.XAdES.upo").Data));
        }

        [Fact]
        public void ReceiptCheck_AsksForEveryReceiptNotYetAt200()
        {
            // These entries are put straight into the gateway under made-up refIds, so PobierzUpo
            // can answer without any send; a-ref needs non-null Data because PobierzUpo hashes it
            // for a 200, while b-ref, at 400, never gets that far.
            gateway.Documents["a-ref"] = new Gateway.Document { Data = new byte[0], Status = 200, StatusOpis = "Przetwarzanie dokumentu zakończone poprawnie, pobierz UPO" };
            gateway.Documents["b-ref"] = new Gateway.Document { Status = 400, StatusOpis = "Podpis nieprawidłowy" };
            ReturnUPO returnUpo = new ReturnUPO();
            // Saved at 301 as if they had just been sent; the paths below rely on SaveUpoDataToXml
            // writing <name>.upo into the upo folder.
            returnUpo.SaveUpoDataToXml(new DokumentOdpowiedz { refId = "a-ref", status = 301, statusOpis = "w trakcie" }, "a.xml");
            returnUpo.SaveUpoDataToXml(new DokumentOdpowiedz { refId = "b-ref", status = 301, statusOpis = "w trakcie" }, "b.xml");
            // A receipt renamed to .upo.chk must still be asked for, and afterwards it is replaced
            // by b.xml.upo with the gateway's 400 verdict.
            File.Move(Path.Combine(upo, "b.xml.upo"), Path.Combine(upo, "b.xml.upo.chk"));
            // A refId that the gateway never gave: asked for, it would come back as 300.
            returnUpo.SaveUpoDataToXml(new DokumentOdpowiedz { refId = "c-ref", status = 200, statusOpis = "gotowe" }, "c.xml");

            Assert.Empty(Run(caption => true));

            Accepted("a.xml.upo");
            Assert.False(File.Exists(Path.Combine(upo, "b.xml.upo.chk")));
            Assert.Equal("400", Value(Path.Combine(upo, "b.xml.upo"), "Status"));
            Assert.Equal("Podpis nieprawidłowy", Value(Path.Combine(upo, "b.xml.upo"), "StatusOpis"));
            // c.xml.upo keeps its own StatusOpis, which shows that a receipt already at 200 is not
            // asked for again.
            Assert.Equal("gotowe", Value(Path.Combine(upo, "c.xml.upo"), "StatusOpis"));
        }

        [Fact]
        public void ErrorPaths_EndInTheirMessageBoxes()
        {
            Assert.Equal(new[] { "Błąd wysyłki: Brak plików do wysłania." }, Run(caption => true, "Wysylka", "WyslijNiepodpisany", "1000"));

            File.WriteAllText(Path.Combine(deklaracje, "a.xml"), "to nie jest deklaracja");
            Assert.StartsWith("Błąd klucza: ", Run(caption => true, "Wysylka", "WyslijNiepodpisany", "1000").Single());
            Assert.True(File.Exists(Path.Combine(deklaracje, "a.xml")));

            // The assignment changes the setting and also keeps the path for the expected message;
            // the next test's constructor resets it.
            string missing = SettingsDeklaracje.Default.deklaracjePath = Path.Combine(root, "brak");
            Assert.StartsWith("Błąd wysyłki: " + missing + " brak folderu o podanej lokalizacji.", Run(caption => true, "Wysylka", "WyslijNiepodpisany", "1000").Single());
        }

        [Fact]
        public void SignXml_WithoutTheCertificateInTheStore_EndsInArgumentException()
        {
            // The certificate store read by the Xades stub's CertificatesHelper has no certificate
            // of the name that SignXml looks for, so SignXml throws.
            ArgumentException error = Assert.Throws<ArgumentException>(() => new PrepareXmlToSend_WyslijPodpisany().SignXml(declaration));
            Assert.StartsWith("W systemie nie ma podpisu o podanej nazwie", error.Message);
        }

        [Fact]
        public void SignZip_ZipsTheFileToTempZip()
        {
            // SignZip returns the relative name temp.zip and writes that file into the working
            // directory, which the constructor set to root.
            Assert.Equal("temp.zip", new PrepareXmlToSend_WyslijPodpisany().SignZip(declaration));
            using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(root, "temp.zip")))
            {
                Assert.Equal("Deklaracja.xml", archive.Entries.Single().FullName);
            }
        }
    }
}
