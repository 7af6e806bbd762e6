/*
 * Closes BaseStateManager over this type to give the game a concrete state manager, adding
 * nothing.
 */
using Base;

namespace Game
{
  public class StateManager : BaseStateManager<StateManager>
  {
  }
}
