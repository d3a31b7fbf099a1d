// Stand-in for the AOP attribute that marks native-callback methods.
using System;

namespace AOP {
	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute {
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
