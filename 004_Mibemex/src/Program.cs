namespace Mibemex
{
    static class Program
    {
        static void Main() { }
    }
}
