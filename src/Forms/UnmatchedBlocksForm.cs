using System;
using System.Windows.Forms;

using WelnoLin.Collections;
using WelnoLin.Model;

namespace WelnoLin.Forms
{
    /// <summary>
    /// Lists the blocks that the export could not match to an item of the library.
    /// </summary>
    public partial class UnmatchedBlocksForm : System.Windows.Forms.Form
    {
        public UnmatchedBlocksForm(UnmatchedBlocksCollection blockCollection)
        {
            InitializeComponent();

            foreach (BlockData block in blockCollection.blocks)
            {
                unmatchedBlocks_ListView.Items.Add(new ListViewItem(new[] { block.blockName, block.layerName }));
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
