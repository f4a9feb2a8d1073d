using System.Collections;

// What MoreInfoConstructor.Paragraphs.cs's decompiled MoreInfo coroutine lacks, written from its callers:
// Start starts MoreInfo() to fill in the first page, which lays the three paragraphs out (cleanUp:
// each broken into lines at lineLength, then placed).
public partial class MoreInfoConstructor
{
	public virtual IEnumerator MoreInfo()
	{
		return new MoreInfoGenerator(this).GetEnumerator();
	}

	internal sealed partial class MoreInfoGenerator
	{
		internal sealed partial class MoreInfoEnumerator
		{
			public override bool MoveNext()
			{
				self.cleanUp();
				return false;
			}
		}
	}
}
