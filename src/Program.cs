/*
 * Creates and runs one Game1, disposing it once Run returns.
 */
namespace Dragonflamehighschool2 {
//-----プログラム本体です-----
// エントリポイント
static class Program {
    static void Main(string[] args) {

        using (var game = new Game1())
            game.Run();
    }
}
}
