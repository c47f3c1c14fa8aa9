/*
 * Handles the card-type and tab parts of the global project settings form. GlobalAddCard reads a
 * card number from the text box, builds a CardNumber and adds it to the project's card collection
 * unless the collection already reports it, then flags the CardTypes tab as changed and selects
 * the matching list entry. SetGlobalForReflect strips six tab pages from the tab control when the
 * main project is a reflect project.
 */
using System;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public partial class FormProjectGlobal : Form
    {
        /// <summary>
        /// Tab identifiers passed to GlobalChanged; Unknown (-1) sits outside the 0–6 range used by
        /// the real tabs.
        /// </summary>
        private enum ProjectGlobalTabs
        {
            Unknown = -1,
            General = 0,
            RawData = 1,
            Input = 2,
            FTP = 3,
            CATI = 4,
            CardTypes = 5,
            Texts = 6
        }

        private void GlobalAddCard()
        {
            if (!CompanionTools.ValueFromTextBox(mainClass.psMain, textBoxCardNew, false, 1, 999, out int card, false))
            {
                MessageBox.Show(AllTexts.ERR_Global_Card, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxCardNew.Focus();
                textBoxCardNew.SelectAll();
                return;
            }

            // The cast cannot overflow because the value was already checked to lie in 1–999.
            var bCard = (short)card;

            try
            {
                CardNumber cn = null;
                // Card 1 gets the ImpliedDate type and every other number gets Regular, so 5
                // becomes a Regular card.
                if (bCard == 1)
                    cn = new CardNumber(bCard, CardTypes.ImpliedDate);
                else
                    cn = new CardNumber(bCard, CardTypes.Regular);

                // A true result here counts as a duplicate, so the card is not added.
                if (pdNewGlobal.Pdp.CardNumberCollection.IsThisCardValid(bCard))
                {
                    MessageBox.Show(AllTexts.ERR_Card_Duplicate + " " + cn.CardNumberValue.ToString(), AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                pdNewGlobal.Pdp.CardNumberCollection.Add(cn);
                GlobalChanged(ProjectGlobalTabs.CardTypes, true);

                // Only list items whose Tag is this same CardNumber instance get selected.
                foreach (ListViewItem lvi in listViewCardTypes.Items)
                {
                    if ((CardNumber)lvi.Tag == cn)
                    {
                        lvi.Selected = true;
                    }
                }

            }
            catch (Exception e)
            {
                // An exception while building or adding the card is reported with its message, and
                // focus returns to the input so the user can correct it.
                MessageBox.Show(AllTexts.ERR_Global_Card + " " + e.Message, AllTexts.INF_Banner_User, MessageBoxButtons.OK, MessageBoxIcon.Error);
                textBoxCardNew.Focus();
                textBoxCardNew.SelectAll();
            }
        }

        private void SetGlobalForReflect()
        {
            // Removal happens only for reflect projects; other projects keep every tab.
            if (this.pdMain.Pdp.ProjectIsReflect)
            {
                tabControlGlobal.TabPages.Remove(tabPageData);
                tabControlGlobal.TabPages.Remove(tabPageInput);
                tabControlGlobal.TabPages.Remove(tabPageCATI);
                tabControlGlobal.TabPages.Remove(tabPageFTP);
                tabControlGlobal.TabPages.Remove(tabPageCards);
                tabControlGlobal.TabPages.Remove(tabPageTexts);
            }
        }
    }
}
