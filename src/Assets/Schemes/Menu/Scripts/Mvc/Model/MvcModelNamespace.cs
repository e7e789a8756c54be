// Named only in `using` lines (ElevatorGameModel, GroundGameModel, TopTitileGameModel); it holds no types.
namespace Assets.Schemes.Menu.Scripts.Mvc.Model
{
}
