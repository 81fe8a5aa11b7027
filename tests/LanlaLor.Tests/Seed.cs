namespace LanlaLor.Tests
{
    // The parent of stubs/ErpServer/seed.json.
    static class Seed
    {
        public const string Phone = "+79161234567";
        public const string Password = "parent-pass1";
    }
}
