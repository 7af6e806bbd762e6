/*
 * Closes BaseSoundManager over this type to give the game a concrete sound manager, adding
 * nothing.
 */
using Base;

namespace Game
{
  public class SoundManager : BaseSoundManager<SoundManager>
  {
  }
}
