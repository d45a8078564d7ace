/*
 * Drives the memory search and manual dialogs through their controls, as a user would, against the
 * static phex byte bank that every test shares, so the tests must run one at a time. Open clears
 * the bank and types the value, the test then writes bytes into the bank, and Ok clicks the button
 * that runs the first search. Calling incStartAddr and then searchValue plays F3, the search for
 * the next hit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CSShowHex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class DialogTests
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested containers too; if no control has the name, indexing the empty
            // result throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        // Clears the bank, opens the search dialog (Show runs Load) and types the value.
        static MemSearchForm Open(string value)
        {
            // Zeroes bytes left by an earlier test, so only the bytes this test writes can match.
            Array.Clear(phex.memory, 0, phex.memory.Length);
            MemSearchForm form = new MemSearchForm();
            form.Show();
            Find<TextBox>(form, "textBoxValueToFind").Text = value;
            return form;
        }

        static void Ok(MemSearchForm form)
        {
            Find<Button>(form, "buttonOk").PerformClick();
        }

        [Fact]
        public void EightBitSearchFindsEachHitThenReportsTheRestOfTheRange()
        {
            MemSearchForm form = Open("5A");
            phex.memory[0x1234] = 0x5A;
            phex.memory[0x2000] = 0x5A;
            Ok(form);

            Assert.True(form.getIsMemoryFound());
            Assert.Equal("value 0x5A found at address 0x01234; press f3 for next", form.getlabelMemoryFound());
            // The offset is the hit address rounded down to a multiple of 0x100: 0x1234 gives
            // 01200, while 0x2000 stays 02000.
            Assert.Equal("01200", form.getOffset());
            Assert.Equal(0x1234u, form.getActualPosition());

            form.incStartAddr();
            form.searchValue();
            Assert.Equal(0x2000u, form.getActualPosition());
            Assert.Equal("02000", form.getOffset());

            form.incStartAddr();
            form.searchValue();
            Assert.False(form.getIsMemoryFound());
            // After the last hit the start sits one byte past it, so the rest of the range runs
            // from 0x02001 to the last byte of the 0x10000-byte bank.
            Assert.Equal("value 0x5A not found in range [0x02001, 0x0FFFF]", form.getlabelMemoryFound());
        }

        [Fact]
        public void TypedRangeBoundsTheSearchAndAReversedRangeIsSwapped()
        {
            MemSearchForm form = Open("5A");
            phex.memory[0x40] = 0x5A;
            phex.memory[0x2000] = 0x5A;
            Find<TextBox>(form, "textBoxStart").Text = "1000";
            Find<TextBox>(form, "textBoxEnd").Text = "3000";
            Ok(form);
            Assert.Equal(0x2000u, form.getActualPosition());

            form = Open("77");
            Find<TextBox>(form, "textBoxStart").Text = "3000";
            Find<TextBox>(form, "textBoxEnd").Text = "1000";
            Ok(form);
            // The reversed bounds 3000 and 1000 come back in ascending order in the message.
            Assert.Equal("value 0x77 not found in range [0x01000, 0x03000]", form.getlabelMemoryFound());
        }

        [Fact]
        public void SixteenAndThirtyTwoBitWidthsCheckEveryUnitAndReportByteAddresses()
        {
            MemSearchForm form = Open("1234");
            Find<RadioButton>(form, "radioButton16Bits").PerformClick();
            // Little-endian: the bytes 0x34 then 0x12 at 0x102 form the word 0x1234, and the hit
            // is reported by its byte address.
            phex.memory[0x102] = 0x34;
            phex.memory[0x103] = 0x12;
            phex.memory[0x104] = 0x34;
            phex.memory[0x105] = 0x12;
            Ok(form);
            Assert.True(form.getIsMemoryFound());
            Assert.Equal(0x102u, form.getActualPosition());
            Assert.Equal("00100", form.getOffset());
            form.incStartAddr();
            form.searchValue();
            // The second copy, in the very next 16-bit unit, is found as well.
            Assert.Equal(0x104u, form.getActualPosition());

            form = Open("12345678");
            Find<RadioButton>(form, "radioButton32Bits").PerformClick();
            // The four bytes, lowest first, form 0x12345678, and the message gives their byte
            // address 0x44.
            phex.memory[0x44] = 0x78;
            phex.memory[0x45] = 0x56;
            phex.memory[0x46] = 0x34;
            phex.memory[0x47] = 0x12;
            Ok(form);
            Assert.True(form.getIsMemoryFound());
            Assert.Equal("value 0x12345678 found at address 0x00044; press f3 for next", form.getlabelMemoryFound());
        }

        [Fact]
        public void OkWithAnEmptyValueKeepsTheDialogOpen()
        {
            MemSearchForm form = Open("");
            Ok(form);
            // An empty value leaves the dialog open and runs no search.
            Assert.True(form.Visible);
            Assert.False(form.getIsMemoryFound());
            form.Close();
        }

        [Fact]
        public void CancelClosesWithoutSearching()
        {
            MemSearchForm form = Open("0");
            Find<Button>(form, "buttonCancel").PerformClick();
            Assert.False(form.Visible);
            Assert.False(form.getIsMemoryFound());
            // No search has run, so the label text is still null.
            Assert.Null(form.getlabelMemoryFound());
        }

        [Fact]
        public void ManualOpensWithItsUrlAndTheBrowserFillsTheClientArea()
        {
            ManualForm form = new ManualForm();
            form.setUrl("about:blank");
            form.Show();
            Assert.True(form.Visible);

            form.ClientSize = new Size(400, 300);
            // The browser is expected to follow the form's client size, here 400 by 300.
            Assert.Equal(new Size(400, 300), Find<WebBrowser>(form, "webBrowser1").Size);
            form.Close();
        }
    }
}
