/*
 * Dialog that collects a hex address range, a hex value and a width of 8, 16 or 32 bits, then
 * scans memory through phex for the first match. OK parses the range into startAddr and endAddr
 * and runs searchValue. searchValue leaves the hit address, the 0x100-aligned offset holding it
 * and a status message in fields that the getters expose after the dialog closes. incStartAddr
 * moves startAddr past the hit, so a later searchValue call on the same instance resumes from
 * there. Key handlers restrict the text boxes to hex input and let Escape close the dialog.
 */
using System;
using System.Windows.Forms;

namespace CSShowHex
{
    public class MemSearchForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts as EIGHTBIT, the enum's default value, which matches the 8-bit button the
        /// constructor checks. Only the width buttons' Click handlers change it.
        /// </summary>
        private Mode rwmode;
        /// <summary>
        /// Five-digit hex text of the hit's address rounded down to a multiple of 0x100. A search
        /// that finds nothing leaves it unchanged.
        /// </summary>
        private string offsetFound;
        /// <summary>
        /// Byte address of the latest hit. incStartAddr builds the next start address from it.
        /// </summary>
        private uint actualPosition;
        private string labelMemoryFound;
        private bool isMemoryFound;
        /// <summary>
        /// Inclusive byte-address bounds of the scan. searchValue swaps them when start exceeds
        /// end, so their stored order can change.
        /// </summary>
        private uint startAddr;
        private uint endAddr;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelStart;
        private System.Windows.Forms.TextBox textBoxStart;
        private System.Windows.Forms.Label labelEnd;
        private System.Windows.Forms.TextBox textBoxEnd;
        private System.Windows.Forms.Label labelValueToFind;
        private System.Windows.Forms.TextBox textBoxValueToFind;
        private System.Windows.Forms.GroupBox groupBoxValueWidth;
        private System.Windows.Forms.RadioButton radioButton8Bits;
        private System.Windows.Forms.RadioButton radioButton16Bits;
        private System.Windows.Forms.RadioButton radioButton32Bits;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private enum Mode { EIGHTBIT, SIXTEENBIT, THIRTYTWOBIT }

        public MemSearchForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            
            // These limits match the initial EIGHTBIT mode, two hex digits for one byte. Five
            // digits allow range bounds up to 0xFFFFF.
            radioButton8Bits.Checked = true;
            textBoxValueToFind.MaxLength = 2;
            textBoxStart.MaxLength = 5;
            textBoxEnd.MaxLength = 5;
        }

        private void MemSearchForm_Load(object sender, System.EventArgs e)
        {
            textBoxStart.Focus();
            textBoxStart.Text = "0";
            // Defaults the end bound to the last address of a bank of phex.banksize bytes. For
            // example, a banksize of 0x10000 gives "0FFFF".
            textBoxEnd.Text = ((uint)phex.banksize-1).ToString("X5");
            textBoxValueToFind.Text = "0";
        }

        /// <summary>
        /// Scans from startAddr to endAddr inclusive in steps of the selected width and stops at
        /// the first match, then writes the status message. Calling it again after incStartAddr
        /// finds the next match.
        /// </summary>
        public void searchValue()
        {
            uint j;

            // Reversed bounds are swapped rather than rejected, so a range typed as 0x200..0x100
            // scans 0x100..0x200.
            if (startAddr > endAddr)
            {
                uint tmp = startAddr;
                startAddr = endAddr;
                endAddr = tmp;
            }

            isMemoryFound = false;
            // Empty text makes UInt32.Parse throw FormatException, which buttonOk_Click catches.
            uint valueToFind = UInt32.Parse(textBoxValueToFind.Text, System.Globalization.NumberStyles.HexNumber);

            if (rwmode == Mode.EIGHTBIT)
            {
                byte[] byteArray = new byte[8];
                for (j = startAddr; j <= endAddr; j++)
                {
                    phex.ReadMemory8Bit(1, (int)j, byteArray);
                    if (BitConverter.ToChar(byteArray, 0) == (ushort)valueToFind)
                    {
                        actualPosition = j;
                        // Rounds down to a multiple of 0x100: a hit at 0x1234 gives "01200".
                        offsetFound = (j / 0x100 * 0x100).ToString("X5");
                        isMemoryFound = true;
                        break;
                    }
                }
            }
            else if (rwmode == Mode.SIXTEENBIT)
            {
                short[] val = new short[1];
                // j counts in 16-bit units here; actualPosition is the hit's byte address.
                for (j = startAddr / 2; j <= endAddr / 2; j++)
                {
                    // For endAddr 0x0FFFF the last j is 0x7FFF, which is byte address 0xFFFE. An
                    // odd startAddr such as 0x11 rounds down to j = 8, which is byte 0x10.
                    phex.ReadMemory(1, (int)j, val);
                    // Both sides are compared as signed 16-bit values, so a typed FFFF matches a
                    // stored -1.
                    if (val[0] == (short)valueToFind)
                    {
                        actualPosition = 2 * j;
                        offsetFound = (actualPosition / 0x100 * 0x100).ToString("X5");
                        isMemoryFound = true;
                        break;
                    }
                }
            }
            else if (rwmode == Mode.THIRTYTWOBIT)
            {
                int[] val = new int[1];
                // j counts in 32-bit units here; actualPosition is the hit's byte address.
                for (j = startAddr / 4; j <= endAddr / 4; j++)
                {
                    // Same index scheme as the 16-bit loop, in 4-byte steps. An endAddr of 0x0FFFF
                    // gives a last j of 0x3FFF, which is byte address 0xFFFC.
                    phex.ReadMemory32Bit(2, (int)j, val); 
                    if (val[0] == (int)valueToFind)
                    {
                        actualPosition = 4 * j;
                        offsetFound = (actualPosition / 0x100 * 0x100).ToString("X5");
                        isMemoryFound = true;
                        break;
                    }
                }
            }

            if (isMemoryFound)
            {
                // Echoes the typed hex text rather than a normalized value, and names the hit's
                // byte address.
                labelMemoryFound = "value 0x" + textBoxValueToFind.Text + " found at address 0x" + actualPosition.ToString("X5") + "; press f3 for next";
            }
            else
            {
                // Prints the bounds after any swap, so they always appear in ascending order.
                labelMemoryFound = "value 0x" + textBoxValueToFind.Text + 
                    " not found in range [0x" + startAddr.ToString("X5") + 
                    ", 0x" + endAddr.ToString("X5") + "]";
            }

        }


        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // The range fields are set here, from the text boxes, and by incStartAddr. searchValue
            // reads these fields, not the text boxes. A box that holds no hex number leaves the
            // dialog open, so that it can be corrected.
            try
            {
                startAddr = UInt32.Parse(textBoxStart.Text, System.Globalization.NumberStyles.HexNumber);
                endAddr = UInt32.Parse(textBoxEnd.Text, System.Globalization.NumberStyles.HexNumber);
                searchValue();
            }
            catch (FormatException)
            {
                return;
            }
            // Reached only when both bounds and the value parsed. The caller then reads the
            // outcome through the getters below.
            this.Close();
        }

        /// <summary>
        /// This getter and the ones after it return the results of the latest searchValue call, and
        /// are meant to be read after the dialog closes.
        /// </summary>
        public bool getIsMemoryFound()
        {
            return isMemoryFound;
        }

        public string getlabelMemoryFound()
        {
            return labelMemoryFound;
        }

        public string getOffset()
        {
            return offsetFound;
        }

        /// <summary>
        /// Returns the raw text, which can be shorter than the width: for example, "5" for the
        /// 8-bit value 0x05.
        /// </summary>
        public string getValueToFind()
        {
            return textBoxValueToFind.Text;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Escape is handled here and in KeyPress. Either path closes the dialog without searching
        /// and keeps the results of any earlier search.
        /// </summary>
        private void textBoxStart_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Hex digits pass through, as do characters at or below '*' in code order, which include
        /// Backspace and other control keys, space and some punctuation. Any other character is
        /// replaced by '0' rather than dropped.
        /// </summary>
        private void textBoxStart_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
            }
            else if (e.KeyChar >= 'A' && e.KeyChar <= 'F')
            {
            }
            else if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
            {
            }
            else if (e.KeyChar <= '*')
            {
            }
            else
            {
                e.KeyChar = '0';
            }
        }

        private void textBoxEnd_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Filters keys the same way as textBoxStart_KeyPress.
        /// </summary>
        private void textBoxEnd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
            }
            else if (e.KeyChar >= 'A' && e.KeyChar <= 'F')
            {
            }
            else if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
            {
            }
            else if (e.KeyChar <= '*')
            {
            }
            else
            {
                e.KeyChar = '0';
            }
        }

        private void textBoxValueToFind_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Filters keys the same way as textBoxStart_KeyPress. The MaxLength set by the width
        /// buttons limits how many digits fit.
        /// </summary>
        private void textBoxValueToFind_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyChar >= '0' && e.KeyChar <= '9')
            {
            }
            else if (e.KeyChar >= 'A' && e.KeyChar <= 'F')
            {
            }
            else if (e.KeyChar >= 'a' && e.KeyChar <= 'f')
            {
            }
            else if (e.KeyChar <= '*')
            {
            }
            else
            {
                e.KeyChar = '0';
            }
        }

        private void buttonOk_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void buttonCancel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void radioButton8Bits_Click(object sender, System.EventArgs e)
        {
            // MaxLength follows the width: two, four or eight hex digits, so the typed value fits
            // the chosen size.
            textBoxValueToFind.MaxLength = 2;
            rwmode = Mode.EIGHTBIT;
        }

        private void radioButton16Bits_Click(object sender, System.EventArgs e)
        {
            textBoxValueToFind.MaxLength = 4;
            rwmode = Mode.SIXTEENBIT;
        }

        private void radioButton32Bits_Click(object sender, System.EventArgs e)
        {
            textBoxValueToFind.MaxLength = 8;
            rwmode = Mode.THIRTYTWOBIT;
        }

        /// <summary>
        /// Moves startAddr just past the last hit, as a byte address. In 16-bit mode, a hit at
        /// actualPosition 0x10 gives startAddr 0x12. The next scan then starts at j = 0x12/2 = 9.
        /// </summary>
        public void incStartAddr()
        {
            // If no search has found anything yet, actualPosition is 0, so startAddr becomes 1, 2
            // or 4.
            if (rwmode == Mode.EIGHTBIT)
            {
                startAddr = actualPosition + 1;
            }
            else if (rwmode == Mode.SIXTEENBIT)
            {
                startAddr = actualPosition + 2;
            }
            else if (rwmode == Mode.THIRTYTWOBIT)
            {
                startAddr = actualPosition + 4;
            }
        }

        /// <summary>
        /// Meaningful only when getIsMemoryFound returns true. After a failed search it still holds
        /// the previous hit.
        /// </summary>
        public uint getActualPosition()
        {
            return actualPosition;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemSearchForm));
            this.labelStart = new System.Windows.Forms.Label();
            this.textBoxStart = new System.Windows.Forms.TextBox();
            this.labelEnd = new System.Windows.Forms.Label();
            this.textBoxEnd = new System.Windows.Forms.TextBox();
            this.labelValueToFind = new System.Windows.Forms.Label();
            this.textBoxValueToFind = new System.Windows.Forms.TextBox();
            this.groupBoxValueWidth = new System.Windows.Forms.GroupBox();
            this.radioButton16Bits = new System.Windows.Forms.RadioButton();
            this.radioButton32Bits = new System.Windows.Forms.RadioButton();
            this.radioButton8Bits = new System.Windows.Forms.RadioButton();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxValueWidth.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStart
            // 
            this.labelStart.Location = new System.Drawing.Point(33, 29);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(99, 13);
            this.labelStart.TabIndex = 0;
            this.labelStart.Text = "Start Address";
            // 
            // textBoxStart
            // 
            this.textBoxStart.Location = new System.Drawing.Point(142, 26);
            this.textBoxStart.Name = "textBoxStart";
            this.textBoxStart.Size = new System.Drawing.Size(98, 20);
            this.textBoxStart.TabIndex = 1;
            this.textBoxStart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxStart_KeyDown);
            this.textBoxStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxStart_KeyPress);
            // 
            // labelEnd
            // 
            this.labelEnd.Location = new System.Drawing.Point(29, 68);
            this.labelEnd.Name = "labelEnd";
            this.labelEnd.Size = new System.Drawing.Size(96, 13);
            this.labelEnd.TabIndex = 2;
            this.labelEnd.Text = "End Address";
            // 
            // textBoxEnd
            // 
            this.textBoxEnd.Location = new System.Drawing.Point(142, 65);
            this.textBoxEnd.Name = "textBoxEnd";
            this.textBoxEnd.Size = new System.Drawing.Size(98, 20);
            this.textBoxEnd.TabIndex = 3;
            this.textBoxEnd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxEnd_KeyDown);
            this.textBoxEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxEnd_KeyPress);
            // 
            // labelValueToFind
            // 
            this.labelValueToFind.Location = new System.Drawing.Point(165, 135);
            this.labelValueToFind.Name = "labelValueToFind";
            this.labelValueToFind.Size = new System.Drawing.Size(84, 20);
            this.labelValueToFind.TabIndex = 4;
            this.labelValueToFind.Text = "Value To Find";
            // 
            // textBoxValueToFind
            // 
            this.textBoxValueToFind.Location = new System.Drawing.Point(163, 165);
            this.textBoxValueToFind.Name = "textBoxValueToFind";
            this.textBoxValueToFind.Size = new System.Drawing.Size(100, 20);
            this.textBoxValueToFind.TabIndex = 5;
            this.textBoxValueToFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxValueToFind_KeyDown);
            this.textBoxValueToFind.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxValueToFind_KeyPress);
            // 
            // groupBoxValueWidth
            // 
            this.groupBoxValueWidth.Controls.Add(this.radioButton16Bits);
            this.groupBoxValueWidth.Controls.Add(this.radioButton32Bits);
            this.groupBoxValueWidth.Controls.Add(this.radioButton8Bits);
            this.groupBoxValueWidth.Location = new System.Drawing.Point(29, 105);
            this.groupBoxValueWidth.Name = "groupBoxValueWidth";
            this.groupBoxValueWidth.Size = new System.Drawing.Size(99, 122);
            this.groupBoxValueWidth.TabIndex = 6;
            this.groupBoxValueWidth.TabStop = false;
            this.groupBoxValueWidth.Text = "Value Width";
            // 
            // radioButton16Bits
            // 
            this.radioButton16Bits.Location = new System.Drawing.Point(16, 49);
            this.radioButton16Bits.Name = "radioButton16Bits";
            this.radioButton16Bits.Size = new System.Drawing.Size(67, 24);
            this.radioButton16Bits.TabIndex = 0;
            this.radioButton16Bits.Text = "16-bit";
            this.radioButton16Bits.Click += new System.EventHandler(this.radioButton16Bits_Click);
            // 
            // radioButton32Bits
            // 
            this.radioButton32Bits.Location = new System.Drawing.Point(16, 79);
            this.radioButton32Bits.Name = "radioButton32Bits";
            this.radioButton32Bits.Size = new System.Drawing.Size(67, 24);
            this.radioButton32Bits.TabIndex = 1;
            this.radioButton32Bits.Text = "32-bit";
            this.radioButton32Bits.Click += new System.EventHandler(this.radioButton32Bits_Click);
            // 
            // radioButton8Bits
            // 
            this.radioButton8Bits.Location = new System.Drawing.Point(16, 19);
            this.radioButton8Bits.Name = "radioButton8Bits";
            this.radioButton8Bits.Size = new System.Drawing.Size(67, 24);
            this.radioButton8Bits.TabIndex = 2;
            this.radioButton8Bits.Text = "8-bit";
            this.radioButton8Bits.Click += new System.EventHandler(this.radioButton8Bits_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(34, 264);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(95, 25);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(buttonOk_Click);
            this.buttonOk.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonOk_KeyDown);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(161, 264);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(95, 25);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.buttonCancel_KeyDown);
            // 
            // MemSearchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 322);
            this.Controls.Add(this.labelStart);
            this.Controls.Add(this.textBoxStart);
            this.Controls.Add(this.labelEnd);
            this.Controls.Add(this.textBoxEnd);
            this.Controls.Add(this.labelValueToFind);
            this.Controls.Add(this.textBoxValueToFind);
            this.Controls.Add(this.groupBoxValueWidth);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MemSearchForm";
            this.Text = "Search Memory";
            this.Load += new System.EventHandler(this.MemSearchForm_Load);
            this.groupBoxValueWidth.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
