// Stand-in for the one Boo runtime call that the scripts make (Boo.Lang.Runtime; the Boo package is not served).
namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		// The string joined with the value's text.
		public static string op_Addition (string lhs, object rhs) { return lhs + rhs; }
	}
}
