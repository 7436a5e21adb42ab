// Stand-in for AdvancedInspector: marks only; the editor's inspector reads them.
using System;

namespace AdvancedInspector {
	public class FieldAttribute : Attribute { }
	public interface IListAttribute { }
	public class Inspect : Attribute { }
	public class Group : Attribute { public Group(string name) { } }
	public class Expandable : Attribute { public Expandable(bool expandable) { } }
}
