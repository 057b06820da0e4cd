// Stand-in for Autodesk's AlTo3DM_2027.exe converter: it stands for the Alias licence check the real one makes first, and always refuses.
using System;

namespace AlTo3DM_2027
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine($"Alias licence refused for product key '{Environment.GetEnvironmentVariable("ALIAS_PRODUCT_KEY")}', version '{Environment.GetEnvironmentVariable("ALIAS_PRODUCT_VERSION")}'.");
            return -2;
        }
    }
}
