namespace Welririx.HITS.Common
{
	/// <summary>Holds the namespace that the applets import.</summary>
	internal class NamespaceHolder
	{
	}
}
