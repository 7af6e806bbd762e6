/*
 * Runs the life cycle of a 3D player object: it stays hidden and inert until ListenToWakeInput
 * calls StartPlaying, then Update timers move it between a live phase and a dead phase. Revive and
 * Die flip the dead flag, show or hide the renderer, and use EnableController to switch the
 * colliders and the Rigidbody; Die also spends one life. While the player is alive, Update calls
 * ManageInput when the input listener allows it. FixedUpdate refreshes six contact flags through
 * UpdateCollisions before UpdateVelocity reads them. ManageInput and UpdateVelocity are empty
 * hooks for subclasses, and OnDrawGizmosSelected draws the same probe boxes in the editor.
 */
using UnityEngine;

namespace Base
{
  public class BasePlayer : BaseMonoBehaviour
  {
    /// <summary>
    /// Each effective Die lowers this by one. Once it reaches 0, Revive does nothing, so the player
    /// stays dead.
    /// </summary>
    [HideInInspector] public int lives = 1000;
    /// <summary>
    /// Starts true, so the object counts as dead until the first Revive.
    /// </summary>
    [HideInInspector] public bool dead = true;
    [HideInInspector] public bool playing = false;
    /// <summary>
    /// Awake overwrites this with the spawn position, and every Revive moves the player back here.
    /// </summary>
    [HideInInspector] public Vector3 startPos = Vector3.zero;
    [HideInInspector] public float health = 100;
    [HideInInspector] public float maxHealth = 100;
    [HideInInspector] public float energy = 100;
    [HideInInspector] public float maxEnergy = 100;
    /// <summary>
    /// Revive sets this. While it is true, TakeDamage ignores damage and Die does nothing.
    /// </summary>
    [HideInInspector] public bool invulnerable = false;
    [HideInInspector] public int score = 0;
    protected float currentDeadCooldown;
    protected float deadCooldown = 1f;
    /// <summary>
    /// This class never assigns it. If it stays at its initial 0, the invulnerability granted by
    /// Revive ends on the next Update.
    /// </summary>
    protected float invulnerableCooldown;
    protected float currentInvulnerableCooldown;
    protected CapsuleCollider capsuleCollider;
    protected MeshRenderer meshRenderer;
    protected BoxCollider boxCollider;
    protected Rigidbody rigidBody;
    /// <summary>
    /// Half thickness of each probe box. With an offset of the same size, a probe spans from the
    /// collider face to 0.002 beyond it, e.g. maxY 2 gives a probe from 2.000 to 2.002.
    /// </summary>
    protected float collideBoxHalfSize = 0.001f;
    protected float collideBoxOffset = 0.001f;
    protected bool collidingUp;
    protected bool collidingDown;
    protected bool collidingRight;
    protected bool collidingLeft;
    protected bool collidingFront;
    protected bool collidingBack;
    protected BaseInputListener inputListener;


    public int playerNum = 0;
    /// <summary>
    /// Adds a BaseInputListener if none is attached, because Update calls it without a null check.
    /// Awake ends with the renderer hidden and the controller disabled, which matches the initial
    /// dead state.
    /// </summary>
    protected virtual void Awake() {
      inputListener = GetComponent<BaseInputListener>();
      if (inputListener == null) {
        inputListener = gameObject.AddComponent<BaseInputListener>();
      }
      meshRenderer = GetComponent<MeshRenderer>();
      startPos = transform.position;
      if (meshRenderer != null) {
        meshRenderer.enabled = false;
      }
      rigidBody = gameObject.GetComponent<Rigidbody>();
      capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
      boxCollider = gameObject.GetComponent<BoxCollider>();
      EnableController (false);
    }

    protected virtual void Update() {
      if (playing) {
        if (dead) {
          // A dead player with no lives left reaches this branch every frame, and Revive returns
          // without any change.
          if (currentDeadCooldown <= 0) {
            Revive();
          } else {
            currentDeadCooldown -= Time.deltaTime;
          }
        } else {
          // Alpha 0.5 marks invulnerability. It is set again on each frame while the timer runs
          // and goes back to 1 once the timer reaches 0.
          if (invulnerable && currentInvulnerableCooldown <= 0) {
            invulnerable = false;
            ChangeColorAlpha(1, false);
          } else if (invulnerable) {
            currentInvulnerableCooldown -= Time.deltaTime;
            ChangeColorAlpha(0.5f, false);
          }
          if (inputListener.ShouldReactToInput()) {
            ManageInput ();
          }
        }
      } else {
        // Before StartPlaying, only the wake input is polled.
        if (inputListener.ShouldReactToInput()) {
          ListenToWakeInput();
        }
      }
    }

    protected virtual void FixedUpdate () {
      // The flags are refreshed before UpdateVelocity, so a subclass's movement reads the contacts
      // from this physics step.
      if (playing && !dead) {
        UpdateCollisions ();
        UpdateVelocity ();
      }
    }

    public virtual void StartPlaying() {
      // Only the first call has an effect. Later revivals come from the dead-cooldown branch of
      // Update.
      if (!playing) {
        playing = true;
        Revive ();
      }
    }

    public virtual void Revive() { 
      if (lives > 0) {
        EnableController(true);
        dead = false;
        invulnerable = true;
        energy = maxEnergy;
        health = maxHealth;
        // Update counts this copy down, so the player is invulnerable for invulnerableCooldown
        // seconds after each revival.
        currentInvulnerableCooldown = invulnerableCooldown;
        if (meshRenderer != null) {
          meshRenderer.enabled = true;
        }
        ChangePos(startPos.x, startPos.y, startPos.z, false);
      }
    }

    public virtual void TakeDamage (float damage) {
      // An invulnerable player loses no health. Health reaching 0 is what routes damage into Die.
      if (invulnerable) {
        return;
      }
      health -= damage;
      // Health is clamped at 0. For example, 30 health taking 50 damage ends at 0 and calls Die.
      if (health <= 0) {
        health = 0;
        Die ();
      }
    }

    public virtual void Die() {
      // The guard means a repeated call, a call before playing, or a call during invulnerability
      // spends no life.
      if (playing && !dead && !invulnerable) {
        EnableController(false);
        dead = true;
        health = 0;
        energy = 0;
        lives--;
        invulnerable = false;
        if (meshRenderer != null) {
          meshRenderer.enabled = false;
        }
        // With deadCooldown at 1, Update revives the player roughly one second later.
        currentDeadCooldown = deadCooldown;
      }
    }

    /// <summary>
    /// A kinematic Rigidbody is not moved by physics forces, so a disabled player stays in place,
    /// and its disabled colliders register no contacts.
    /// </summary>
    protected virtual void EnableController(bool enable) {
      if (enable) {
        if (capsuleCollider != null) {
          capsuleCollider.enabled = true;
        }
        if (boxCollider != null) {
          boxCollider.enabled = true;
        }
        if (rigidBody != null) {
          rigidBody.isKinematic = false;
        }
      } else {
        if (capsuleCollider != null) {
          capsuleCollider.enabled = false;
        }
        if (boxCollider != null) {
          boxCollider.enabled = false;
        }
        if (rigidBody != null) {
          rigidBody.isKinematic = true;
        }
      }
    }

    /// <summary>
    /// A box collider takes precedence when both collider types are present. With neither, all six
    /// flags are cleared.
    /// </summary>
    protected void UpdateCollisions() {
      if (boxCollider != null) {
        float centerX = boxCollider.bounds.center.x;
        float centerY = boxCollider.bounds.center.y;
        float centerZ = boxCollider.bounds.center.z;
        float maxY = boxCollider.bounds.max.y;
        float minY = boxCollider.bounds.min.y;
        float minX = boxCollider.bounds.min.x;
        float maxX = boxCollider.bounds.max.x;
        float minZ = boxCollider.bounds.min.z;
        float maxZ = boxCollider.bounds.max.z;

        // CheckBox takes half extents, so 0.4 of the bounds gives a probe 0.8 as wide as the
        // collider. For example, a 1-unit wide collider gets a 0.8-unit probe centred on its face.
        float sizeX = boxCollider.bounds.size.x * 4.0f / 10f;
        float sizeY = boxCollider.bounds.size.y * 4.0f / 10f;
        float sizeZ = boxCollider.bounds.size.z * 4.0f / 10f;

        // Each probe sits just outside one face. Layer mask 1 tests only layer 0, so colliders on
        // other layers never set a flag.
        collidingUp = Physics.CheckBox(new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, 1);
        collidingDown = Physics.CheckBox(new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, 1);
        collidingLeft = Physics.CheckBox(new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, 1);
        collidingRight = Physics.CheckBox(new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, 1);
        collidingFront = Physics.CheckBox(new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, 1);
        collidingBack = Physics.CheckBox(new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, 1);
      } else if (capsuleCollider != null) {
        float centerX = capsuleCollider.bounds.center.x;
        float centerY = capsuleCollider.bounds.center.y;
        float centerZ = capsuleCollider.bounds.center.z;
        float maxY = capsuleCollider.bounds.max.y;
        float minY = capsuleCollider.bounds.min.y;
        float minX = capsuleCollider.bounds.min.x;
        float maxX = capsuleCollider.bounds.max.x;
        float minZ = capsuleCollider.bounds.min.z;
        float maxZ = capsuleCollider.bounds.max.z;
       
        float sizeX = capsuleCollider.bounds.size.x * 4.0f / 10f;
        float sizeY = capsuleCollider.bounds.size.y * 4.0f / 10f;
        float sizeZ = capsuleCollider.bounds.size.z * 4.0f / 10f;
       
        collidingUp = Physics.CheckBox(new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, 1);
        collidingDown = Physics.CheckBox(new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize, sizeZ), Quaternion.identity, 1);
        collidingLeft = Physics.CheckBox(new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, 1);
        collidingRight = Physics.CheckBox(new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize, sizeY, sizeZ), Quaternion.identity, 1);
        collidingFront = Physics.CheckBox(new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, 1);
        collidingBack = Physics.CheckBox(new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize), Quaternion.identity, 1);
      } else {
        collidingLeft = false;
        collidingRight = false;
        collidingUp = false;
        collidingDown = false;
        collidingFront = false;
        collidingBack = false;
      }
    }
    
    /// <summary>
    /// Empty hook. It runs from Update only while the player is alive and the input listener allows
    /// it.
    /// </summary>
    protected virtual void ManageInput() {
    }
    
    /// <summary>
    /// Empty hook, called on each physics step right after UpdateCollisions.
    /// </summary>
    protected virtual void UpdateVelocity() {
    }
    
    /// <summary>
    /// Space starts play. Subclasses can override this to use other wake inputs.
    /// </summary>
    protected virtual void ListenToWakeInput() {
      if (Input.GetKey(KeyCode.Space)) { StartPlaying(); }
    }
    
    /// <summary>
    /// Looks up the colliders with GetComponent because this runs in the editor, where Awake may
    /// not have run. It draws probes for both collider types, whereas UpdateCollisions probes only
    /// one.
    /// </summary>
    protected virtual void OnDrawGizmosSelected() {
      Gizmos.color = Color.red;
      BoxCollider boxCollider = GetComponent<BoxCollider>();
      if (boxCollider != null) {
        float centerX = boxCollider.bounds.center.x;
        float centerY = boxCollider.bounds.center.y;
        float centerZ = boxCollider.bounds.center.z;
        float maxY = boxCollider.bounds.max.y;
        float minY = boxCollider.bounds.min.y;
        float maxX = boxCollider.bounds.max.x;
        float minX = boxCollider.bounds.min.x;
        float minZ = boxCollider.bounds.min.z;
        float maxZ = boxCollider.bounds.max.z;
       
        // DrawWireCube takes the full size, so 4/5 here matches the 0.4 half extents in
        // UpdateCollisions. The probe thickness is doubled for the same reason.
        float sizeX = boxCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = boxCollider.bounds.size.y * 4.0f / 5f;
        float sizeZ = boxCollider.bounds.size.z * 4.0f / 5f;
        
        // The red outline is centred on the transform position, not on the bounds centre.
        Gizmos.DrawWireCube(transform.position, new Vector3(boxCollider.bounds.size.x, boxCollider.bounds.size.y, boxCollider.bounds.size.z));

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize * 2, sizeZ));
        Gizmos.DrawWireCube(new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize * 2, sizeZ));
        Gizmos.DrawWireCube(new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, sizeY, sizeZ));
        Gizmos.DrawWireCube(new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, sizeY, sizeZ));
        Gizmos.DrawWireCube(new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize * 2));
        Gizmos.DrawWireCube(new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize * 2));
      }

      CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
      if (capsuleCollider != null) {
        float centerX = capsuleCollider.bounds.center.x;
        float centerY = capsuleCollider.bounds.center.y;
        float centerZ = capsuleCollider.bounds.center.z;
        float maxY = capsuleCollider.bounds.max.y;
        float minY = capsuleCollider.bounds.min.y;
        float minX = capsuleCollider.bounds.min.x;
        float maxX = capsuleCollider.bounds.max.x;
        float minZ = capsuleCollider.bounds.min.z;
        float maxZ = capsuleCollider.bounds.max.z;
       
        float sizeX = capsuleCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = capsuleCollider.bounds.size.y * 4.0f / 5f;
        float sizeZ = capsuleCollider.bounds.size.z * 4.0f / 5f;
        
        Gizmos.DrawWireCube(transform.position, new Vector3(capsuleCollider.bounds.size.x, capsuleCollider.bounds.size.y, capsuleCollider.bounds.size.z));

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector3(centerX, maxY + collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize * 2, sizeZ));
        Gizmos.DrawWireCube(new Vector3(centerX, minY - collideBoxOffset, centerZ), new Vector3(sizeX, collideBoxHalfSize * 2, sizeZ));
        Gizmos.DrawWireCube(new Vector3(maxX + collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, sizeY, sizeZ));
        Gizmos.DrawWireCube(new Vector3(minX - collideBoxOffset, centerY, centerZ), new Vector3(collideBoxHalfSize * 2, sizeY, sizeZ));
        Gizmos.DrawWireCube(new Vector3(centerX, centerY, minZ - collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize * 2));
        Gizmos.DrawWireCube(new Vector3(centerX, centerY, maxZ + collideBoxOffset), new Vector3(sizeX, sizeY, collideBoxHalfSize * 2));
      }
    }
  }
}
