using Base;

namespace Game
{
  public class InputManager : BaseInputManager<InputManager>
  {
  }
}
