// The DataTable namespace is only named by `using` lines (SectionManager, SectionAdd); a
// namespace needs one type to exist.
namespace DataTable
{
	internal static class Placeholder
	{
	}
}
