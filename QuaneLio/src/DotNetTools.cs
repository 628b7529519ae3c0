/*
 * Declares an empty class in the QuaneLio namespace, with no members.
 */
namespace QuaneLio {
	class DotNetTools {
	}
}
