/*
 * Caches the state, sound and input manager instances in Awake so scene logic subclasses can use
 * them.
 */
using UnityEngine;
using Game;

namespace Base
{
  public class BaseSceneLogic : MonoBehaviour
  {
    protected StateManager stateManager;
    protected SoundManager soundManager;
    protected InputManager inputManager;

    /// <summary>
    /// Subclasses that override Awake must call base.Awake, or these fields are left unassigned.
    /// </summary>
    protected virtual void Awake()
    {
      stateManager = StateManager.instance;
      soundManager = SoundManager.instance;
      inputManager = InputManager.instance;
    }
  }
}
