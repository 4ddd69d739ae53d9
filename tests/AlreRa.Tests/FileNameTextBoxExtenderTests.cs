/*
 * Checks FileNameTextBoxExtender.IsValid. For a box given extensions, the text must name an
 * existing file whose extension is in the list; study.HBU matches ".hbu", so case does not count.
 */
using System.IO;
using System.Windows.Forms;
using AlreRa.ZallaDex;
using Xunit;

namespace AlreRa.Tests
{
	public class FileNameTextBoxExtenderTests
	{
		[Fact]
		public void IsValidNeedsAnExistingFileWithAListedExtension()
		{
			string strDir=TestFiles.NewFolder();
			string strHbu=Path.Combine(strDir,"study.HBU");
			File.WriteAllText(strHbu,"");
			var extender=new FileNameTextBoxExtender();
			var box=new TextBox();
			extender.SetEnabled(box,true);
			// The extensions are dotted and separated by "; ".
			extender.SetExtensions(box,".hbu; .csv");

			box.Text=strHbu;
			Assert.True(extender.IsValid(box));
			box.Text=Path.Combine(strDir,"missing.hbu");
			Assert.False(extender.IsValid(box));
			box.Text=Path.ChangeExtension(strHbu,".txt");
			File.WriteAllText(box.Text,"");
			Assert.False(extender.IsValid(box));

			// Without extensions any existing file passes.
			var other=new TextBox();
			other.Text=box.Text;
			// other was never given SetEnabled or SetExtensions.
			Assert.True(extender.IsValid(other));
		}
	}
}
