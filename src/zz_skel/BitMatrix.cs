namespace ValdeTra.support.CopyPasteCutDelete { public partial class BitMatrix {} }
namespace ValdeTra.support.CopyPasteCutDelete { public class X{} }
