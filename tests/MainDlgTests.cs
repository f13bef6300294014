/*
 * Drives the XIP Tools window through xUnit. Each test builds small payload files in a fresh
 * temporary folder, fills the dialog's private boxes and folder fields by reflection, clicks
 * buttons, and then checks the files written or the message boxes raised. Modal boxes are answered
 * by a timer armed before the click, since the click does not return until the box closes. Every
 * test gets its own dialog and folder, shown in the constructor and removed in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace XIPTools.Tests
{
    public class MainDlgTests : IDisposable
    {
        /// <summary>
        /// Byte sequence the tests place in payloads so that the dialog finds section starts; the
        /// extract and write tests expect a section to begin at a copy of it.
        /// </summary>
        static readonly byte[] Marker = { 0xFE, 0x03, 0x00, 0xEA };
        /// <summary>
        /// Second searched sequence; in the XIP2 tests the section runs from the second Marker up
        /// to the last copy of this.
        /// </summary>
        static readonly byte[] Flash = { 0xF8, 0xAC, 0x2C, 0x9D };
        /// <summary>
        /// 28 bytes long, so in Bytes(Header, 1, Header, 2) the second copy starts at index 29,
        /// which the page-pool tests use for their offsets.
        /// </summary>
        static readonly byte[] Header = { 255, 255, 255, 255, 255, 255, 255, 255, 0x9B, 0x4F, 0xFF, 0xFF,
            0x64, 0xB0, 0x00, 0x00, 0x64, 0x00, 0x00, 0x00, 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// A new GUID per test instance keeps tests from sharing files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly MainDlg dlg = new MainDlg();

        public MainDlgTests()
        {
            Directory.CreateDirectory(dir);
            // Showing the form creates its controls' handles and makes the buttons visible, so
            // PerformClick takes effect.
            dlg.Show();
        }

        public void Dispose()
        {
            dlg.Dispose();
            // Recursive delete also removes outputs and .old files the dialog wrote.
            Directory.Delete(dir, true);
        }

        static byte[] Bytes(params object[] parts)
        {
            // A byte[] is kept whole and anything else is unboxed as int, so single values must be
            // int literals; a boxed byte would throw InvalidCastException here.
            return parts.SelectMany(p => p is byte[] ? (byte[])p : Enumerable.Repeat((byte)(int)p, 1)).ToArray();
        }

        static byte[] Fill(int count, byte value)
        {
            return Enumerable.Repeat(value, count).ToArray();
        }

        T Field<T>(string name)
        {
            // Reads a private instance field; a misspelt name makes GetField return null and the
            // call throws.
            return (T)typeof(MainDlg).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
        }

        // Puts a file in a box the way the "..." handlers do: folder in the static field, name in the box.
        string Pick(string box, string folderField, string name, byte[] content = null)
        {
            // With no content the file is not created, which lets a test name an input that is
            // missing or an output the dialog must create.
            if (content != null)
                File.WriteAllBytes(Path.Combine(dir, name), content);
            typeof(MainDlg).GetField(folderField, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dir + Path.DirectorySeparatorChar);
            Field<TextBox>(box).Text = name;
            return Path.Combine(dir, name);
        }

        // Brings the button's tab to the front first, as a user would; a hidden button ignores clicks.
        void Click(string button)
        {
            Button target = Field<Button>(button);
            // A button may sit directly on its tab page or inside a container on it, so the
            // grandparent is tried as well.
            Field<TabControl>("MainTabs").SelectedTab = (TabPage)(target.Parent as TabPage ?? target.Parent.Parent);
            target.PerformClick();
        }

        // Clicks the button named buttonText on the modal form titled title once it opens; returns whether it opened.
        static Func<bool> Answer(string title, string buttonText)
        {
            bool answered = false;
            // A Windows Forms timer ticks on the UI thread, and it keeps ticking inside the modal
            // loop of a message box, so it can find and press the box's button while the click is
            // still blocked.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);
                // Ampersands are removed so that mnemonic captions such as "&Yes" match plain
                // text.
                Button button = box == null ? null : box.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == buttonText);
                if (button == null)
                    return;
                timer.Stop();
                answered = true;
                button.PerformClick();
            };
            timer.Start();
            // Stopping the timer here matters when the box never opened, so it does not keep
            // polling after the test.
            return () => { timer.Stop(); return answered; };
        }

        [Fact]
        public void StartShowsTheWindowWithItsTabsAndStatusStrip()
        {
            TabControl tabs = Field<TabControl>("MainTabs");
            Assert.Equal("XIP Tools", dlg.Text);
            Assert.Equal(new[] { "Extract", "Write", "Tools" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Contains(Field<StatusStrip>("statusStrip1"), dlg.Controls.Cast<Control>());
        }

        [Fact]
        public void WriteTabGrowsTheWindowAndExtractShrinksItBack()
        {
            TabControl tabs = Field<TabControl>("MainTabs");
            tabs.SelectedIndex = 1;
            // Both tab sizes keep the client height 19 above the tab control: 246 + 19 = 265 and
            // 208 + 19 = 227.
            Assert.Equal(new System.Drawing.Size(264, 246), tabs.Size);
            Assert.Equal(265, dlg.ClientSize.Height);
            tabs.SelectedIndex = 0;
            Assert.Equal(new System.Drawing.Size(264, 208), tabs.Size);
            Assert.Equal(227, dlg.ClientSize.Height);
        }

        [Fact]
        public void BrowsePutsTheChosenFileInItsBoxAndXClearsIt()
        {
            string payload = Path.Combine(dir, "OS.nb.payload");
            File.WriteAllBytes(payload, new byte[4]);
            // Preset so that the dialog opens on this file and pressing Open returns it.
            Field<OpenFileDialog>("openFileExtract").FileName = payload;
            Func<bool> answered = Answer("Select the OS Payload file", "Open");
            Click("BrowseExtractInput");
            Assert.True(answered());
            TextBox box = Field<TextBox>("ExtractInput");
            Assert.EndsWith("OS.nb.payload", box.Text);
            Click("ClearExportInput");
            Assert.Equal("", box.Text);
        }

        [Fact]
        public void ExtractXIP1WritesTheFirstSectionAndKeepsTheOldOutput()
        {
            Pick("ExtractInput", "szExtractInputWD", "OS.nb.payload", Bytes(Fill(3, 0x11), Marker, 1, 2, Marker, 3, Marker));
            string output = Pick("ExtractOutput", "szExtractOutputWD", "xip.bin", new byte[] { 9 });
            // The expected result is that the old xip.bin ({9}) replaces this .old file ({8})
            // before the new section is written.
            File.WriteAllBytes(output + ".old", new byte[] { 8 });
            Click("ExtractXIP1");
            // From the first Marker up to, but not including, the second: Marker, 1, 2; the
            // leading 0x11 bytes and the later data are dropped.
            Assert.Equal(Bytes(Marker, 1, 2), File.ReadAllBytes(output));
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(output + ".old"));
        }

        [Fact]
        public void ExtractXIP2WritesFromTheSecondMarkerToTheLastFlash()
        {
            Pick("ExtractInput", "szExtractInputWD", "OS.nb.payload", Bytes(Marker, 1, Marker, 2, Flash, 3, Flash, 4));
            string output = Pick("ExtractOutput", "szExtractOutputWD", "xip.bin");
            Click("ExtractXIP2");
            // From the second Marker up to the last Flash: the 4 comes after it and is cut, while
            // the inner Flash is kept.
            Assert.Equal(Bytes(Marker, 2, Flash, 3), File.ReadAllBytes(output));
        }

        [Fact]
        public void ExtractFromAMissingOSFileWritesAnEmptyOutput()
        {
            Pick("ExtractInput", "szExtractInputWD", "missing.nb.payload");
            string output = Pick("ExtractOutput", "szExtractOutputWD", "xip.bin");
            Click("ExtractXIP1");
            Assert.Empty(File.ReadAllBytes(output));
        }

        [Fact]
        public void XipportWithoutTheToolShowsTheErrorBox()
        {
            // Guards the premise that no xipport.exe sits beside the test host, so that the error
            // path is the one taken.
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "xipport.exe")));
            Func<bool> answered = Answer("Error: Couldn't Find Xipport", "OK");
            Click("XipportLaunch");
            Assert.True(answered());
        }

        [Fact]
        public void WriteXIP1PutsAnImageThatFitsIntoTheSectionPaddedWithFF()
        {
            byte[] payload = Bytes(7, Marker, Fill(4, 0), Marker, 7);
            Pick("WriteInput", "szWriteInputWD", "xip.bin", new byte[] { 1, 2, 3 });
            Pick("WriteOSPayload", "szWriteOSPayloadWD", "OS.nb.payload", payload);
            string output = Pick("WriteOutput", "szWriteOutputWD", "out.nb.payload");
            Click("WriteXIP1");
            // The section is Marker plus four zeros, 8 bytes; the 3-byte image fills it followed
            // by 5 bytes of 0xFF, and the bytes around it are unchanged.
            Assert.Equal(Bytes(7, 1, 2, 3, Fill(5, 0xFF), Marker, 7), File.ReadAllBytes(output));
        }

        [Theory]
        [InlineData("No")]
        [InlineData("Yes")]
        public void WriteXIP2AsksBeforeWritingAnImageBiggerThanTheSection(string choice)
        {
            byte[] image = Fill(10, 0xAB);
            Pick("WriteInput", "szWriteInputWD", "xip.bin", image);
            // The section is Marker, 2 (5 bytes, before Flash), so the 10-byte image is too big.
            Pick("WriteOSPayload", "szWriteOSPayloadWD", "OS.nb.payload", Bytes(Marker, 1, Marker, 2, Flash, Fill(8, 5)));
            string output = Pick("WriteOutput", "szWriteOutputWD", "out.nb.payload");
            Func<bool> asked = Answer("Error: XIP Image Too Big", choice);
            Func<bool> warned = Answer("Warning: Overwriting Data", "OK");
            Click("WriteXIP2");
            Assert.True(asked());
            Assert.Equal(choice == "Yes", warned());
            if (choice == "Yes")
                Assert.Equal(Bytes(Marker, 1, image, Fill(7, 5)), File.ReadAllBytes(output));
            else
                Assert.False(File.Exists(output));
        }

        [Theory]
        [InlineData("4", 0x40, 0x00)]
        [InlineData("16", 0x00, 0x01)]
        public void ChangePagePoolWritesTheSizeAtTheSecondHeaderFromTheInputWhenNoReferenceIsChosen(string size, int byte26, int byte27)
        {
            byte[] payload = Bytes(Header, 1, Header, 2);
            Pick("WriteInput", "szWriteInputWD", "OS.nb.payload", payload);
            string output = Pick("WriteOutput", "szWriteOutputWD", "out.nb.payload");
            Field<DomainUpDown>("PagePoolSize").SelectedItem = size;
            Click("ChangePagePool");
            // "4" expects 0x40 0x00 and "16" expects 0x00 0x01, i.e. 64 and 256 read low byte
            // first, at offsets 26 and 27 of the second Header.
            payload[29 + 26] = (byte)byte26;
            payload[29 + 27] = (byte)byte27;
            Assert.Equal(payload, File.ReadAllBytes(output));
            // With no reference file chosen, the input is expected to be copied into the OS
            // payload box.
            Assert.Equal("OS.nb.payload", Field<TextBox>("WriteOSPayload").Text);
        }

        [Fact]
        public void ChangePagePoolWritesNothingWhenTheHeaderIsFoundOnce()
        {
            Pick("WriteOSPayload", "szWriteOSPayloadWD", "OS.nb.payload", Bytes(Header, 1));
            string output = Pick("WriteOutput", "szWriteOutputWD", "out.nb.payload");
            Field<DomainUpDown>("PagePoolSize").SelectedItem = "4";
            Click("ChangePagePool");
            // A payload holding only one Header is not enough, so no output is expected.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void ChangePagePoolBeforeASizeIsPickedShowsTheErrorBoxAndWritesNothing()
        {
            Pick("WriteOSPayload", "szWriteOSPayloadWD", "OS.nb.payload", Bytes(Header, 1, Header, 2));
            string output = Pick("WriteOutput", "szWriteOutputWD", "out.nb.payload");
            Func<bool> answered = Answer("Error: No PagePool Size", "OK");
            Click("ChangePagePool");
            Assert.True(answered());
            Assert.False(File.Exists(output));
        }
    }
}
