using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
  [Fact]
  public void StartsWithTheRibbonAnEmptyEditorAndTheStatusStrip()
  {
    using (MainForm form = Ui.Show(new MainForm()))
    {
      Assert.Equal("New", Ui.Item(form, "New").Text);
      Assert.NotNull(Ui.Item(form, "About..."));
      Assert.Equal(string.Empty, form.editor.Text);
      StatusStrip status = Ui.Find<StatusStrip>(form);
      Assert.True(status.Visible);
      Assert.Equal("Ln 1, Col 1", status.Items[0].Text);
    }
  }
}
