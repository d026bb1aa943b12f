// Stand-ins for TMPro (named by usings only) and Mono's AOT callback attribute (DorvaraAdsIOS).
using System;

// An empty namespace does not reach the assembly, so it holds one unused internal type.
namespace TMPro
{
    class Placeholder
    {
    }
}

namespace AOT
{
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
