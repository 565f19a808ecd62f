/*
 * Entry point that passes control straight to CalsaNia.Main.Run.
 */
namespace CalsaNia {
    static class Program {
        static void Main() {
            global::CalsaNia.Main.Run();
        }
    }
}
