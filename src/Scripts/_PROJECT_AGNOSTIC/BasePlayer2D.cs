/*
 * Runs the life cycle of a 2D player object: it stays hidden and inert until StartPlaying, then
 * Update timers move it between a live phase and a dead phase. Revive and Die toggle the sprite
 * and use EnableController to switch the 2D colliders and the Rigidbody2D; Die also spends one
 * life. While the player is alive, Update calls ManageInput when the input listener allows it.
 * FixedUpdate fills four contact flags with zero-distance BoxCasts before calling the
 * UpdateVelocity hook. OnDrawGizmosSelected draws the probe boxes in the editor.
 */
using UnityEngine;

namespace Base
{
  public class BasePlayer2D : BaseMonoBehaviour
  {
    /// <summary>
    /// Each effective Die lowers this by one. At 0, Update no longer calls Revive, so the player
    /// stays dead.
    /// </summary>
    [HideInInspector] public int lives = 1000;
    [HideInInspector] public bool dead = true;
    [HideInInspector] public bool playing = false;
    /// <summary>
    /// Only x and y are stored, and Revive moves the player back here through ChangePosXY.
    /// </summary>
    [HideInInspector] public Vector2 startPos = Vector2.zero;
    [HideInInspector] public float health = 100;
    [HideInInspector] public float maxHealth = 100;
    [HideInInspector] public float energy = 100;
    [HideInInspector] public float maxEnergy = 100;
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
    protected SpriteRenderer spriteRenderer;
    protected CircleCollider2D circleCollider;
    protected BoxCollider2D boxCollider;
    protected Rigidbody2D rigidBody;
    /// <summary>
    /// Full thickness of each probe, because BoxCast takes a size rather than half extents. With
    /// the 0.001 offset, a probe covers the band from the collider edge to 0.002 beyond it.
    /// </summary>
    protected float collideBoxSize = 0.002f;
    protected float collideBoxOffset = 0.001f;
    protected bool collidingUp;
    protected bool collidingDown;
    protected bool collidingRight;
    protected bool collidingLeft;
    protected BaseInputListener inputListener;


    public int playerNum = 0;
    /// <summary>
    /// spriteRenderer is used here, in Revive and in Die without a null check, so the object must
    /// carry a SpriteRenderer.
    /// </summary>
    protected virtual void Awake() {
      inputListener = GetComponent<BaseInputListener>();
      if (inputListener == null) {
        inputListener = gameObject.AddComponent<BaseInputListener>();
      }
      spriteRenderer = GetComponent<SpriteRenderer>();
      startPos = new Vector2(transform.position.x, transform.position.y);
      spriteRenderer.enabled = false;
      rigidBody = gameObject.GetComponent<Rigidbody2D>();
      circleCollider = gameObject.GetComponent<CircleCollider2D>();
      boxCollider = gameObject.GetComponent<BoxCollider2D>();
      EnableController (false);
    }

    protected virtual void Update() {
      if (playing) {
        if (dead) {
          if (currentDeadCooldown <= 0) {
            // Lives are checked here as well as in Revive. With no lives left, the dead player
            // simply stays hidden.
            if (lives > 0) {
              Revive();
            }
          } else {
            currentDeadCooldown -= Time.deltaTime;
          }
        } else {
          // Alpha 0.5 marks invulnerability while the timer runs, and alpha goes back to 1 once
          // the timer reaches 0.
          if (invulnerable && currentInvulnerableCooldown <= 0) {
            invulnerable = false;
            ChangeColor2DAlpha(1, false);
          } else if (invulnerable) {
            currentInvulnerableCooldown -= Time.deltaTime;
            ChangeColor2DAlpha(0.5f, false);
          }
          if (inputListener.ShouldReactToInput()) {
            ManageInput ();
          }
        }
      } else {
        if (inputListener.ShouldReactToInput()) {
          ListenToWakeInput();
        }
      }
    }

    /// <summary>
    /// This method is not virtual, so subclasses change physics behaviour through UpdateVelocity.
    /// The flags are refreshed first, so that hook reads this step's contacts.
    /// </summary>
    protected void FixedUpdate () {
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
        currentInvulnerableCooldown = invulnerableCooldown;
        spriteRenderer.enabled = true;
        ChangePosXY(startPos.x, startPos.y, false);
      }
    }

    public virtual void TakeDamage (float damage) {
      // An invulnerable player takes no damage. Health is clamped at 0 before Die is called.
      if (invulnerable) {
        return;
      }
      health -= damage;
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
        spriteRenderer.enabled = false;
        currentDeadCooldown = deadCooldown;
      }
    }

    /// <summary>
    /// A kinematic Rigidbody2D is not moved by physics forces, so a disabled player stays in place,
    /// and its disabled colliders register no contacts.
    /// </summary>
    protected virtual void EnableController(bool enable) {
      if (enable) {
        if (circleCollider != null) {
          circleCollider.enabled = true;
        }
        if (boxCollider != null) {
          boxCollider.enabled = true;
        }
        if (rigidBody != null) {
          rigidBody.isKinematic = false;
        }
      } else {
        if (circleCollider != null) {
          circleCollider.enabled = false;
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
    /// A box collider wins when both collider types are present. With neither, all four flags are
    /// cleared.
    /// </summary>
    protected void UpdateCollisions() {
      if (boxCollider != null) {
        float centerX = boxCollider.bounds.center.x;
        float centerY = boxCollider.bounds.center.y;
        float maxY = boxCollider.bounds.max.y;
        float minY = boxCollider.bounds.min.y;
        float maxX = boxCollider.bounds.max.x;
        float minX = boxCollider.bounds.min.x;
       
        // BoxCast takes a full size, so 4/5 gives a probe 0.8 as long as the collider edge. For
        // example, a 2-unit wide box gets a 1.6-unit top probe centred on it.
        float sizeX = boxCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = boxCollider.bounds.size.y * 4.0f / 5f;
        
        // A distance of 0 turns each BoxCast into an overlap test at its origin, so the direction
        // has no effect. The RaycastHit2D converts to true only when it finds a collider on layer
        // 0, which is mask 1.
        collidingUp = Physics2D.BoxCast(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0, Vector2.up, 0, 1);
        collidingDown = Physics2D.BoxCast(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0, Vector2.down, 0, 1);
        collidingRight = Physics2D.BoxCast(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0, Vector2.right, 0, 1);
        collidingLeft = Physics2D.BoxCast(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0, Vector2.left, 0, 1);
      } else if (circleCollider != null) {
        float centerX = circleCollider.bounds.center.x;
        float centerY = circleCollider.bounds.center.y;
        float maxY = circleCollider.bounds.max.y;
        float minY = circleCollider.bounds.min.y;
        float maxX = circleCollider.bounds.max.x;
        float minX = circleCollider.bounds.min.x;
       
        float sizeX = circleCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = circleCollider.bounds.size.y * 4.0f / 5f;
        
        collidingUp = Physics2D.BoxCast(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0, Vector2.up, 0, 1);
        collidingDown = Physics2D.BoxCast(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize), 0, Vector2.down, 0, 1);
        collidingRight = Physics2D.BoxCast(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0, Vector2.right, 0, 1);
        collidingLeft = Physics2D.BoxCast(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY), 0, Vector2.left, 0, 1);
      } else {
        collidingLeft = false;
        collidingRight = false;
        collidingUp = false;
        collidingDown = false;
      }
    }
    
    protected virtual void ManageInput() {
    }
    
    protected virtual void UpdateVelocity() {
    }
    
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
      BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
      if (boxCollider != null) {
        float centerX = boxCollider.bounds.center.x;
        float centerY = boxCollider.bounds.center.y;
        float maxY = boxCollider.bounds.max.y;
        float maxX = boxCollider.bounds.max.x;
        float minX = boxCollider.bounds.min.x;
        float minY = boxCollider.bounds.min.y;
       
        // These sizes match UpdateCollisions exactly, because both BoxCast and DrawWireCube take
        // full sizes.
        float sizeX = boxCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = boxCollider.bounds.size.y * 4.0f / 5f;
      
        Gizmos.DrawWireCube(boxCollider.bounds.center, new Vector3(boxCollider.bounds.size.x, boxCollider.bounds.size.y, 0.01f));

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
        Gizmos.DrawWireCube(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
      }

      CircleCollider2D circleCollider = GetComponent<CircleCollider2D>();
      if (circleCollider != null) {
        float centerX = circleCollider.bounds.center.x;
        float centerY = circleCollider.bounds.center.y;
        float maxY = circleCollider.bounds.max.y;
        float maxX = circleCollider.bounds.max.x;
        float minX = circleCollider.bounds.min.x;
        float minY = circleCollider.bounds.min.y;
       
        float sizeX = circleCollider.bounds.size.x * 4.0f / 5f;
        float sizeY = circleCollider.bounds.size.y * 4.0f / 5f;
      
        Gizmos.DrawWireCube(circleCollider.bounds.center, new Vector3(circleCollider.bounds.size.x, circleCollider.bounds.size.y, 0.01f));

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector2(centerX, maxY + collideBoxOffset), new Vector2(sizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(centerX, minY - collideBoxOffset), new Vector2(sizeX, collideBoxSize));
        Gizmos.DrawWireCube(new Vector2(maxX + collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
        Gizmos.DrawWireCube(new Vector2(minX - collideBoxOffset, centerY), new Vector2(collideBoxSize, sizeY));
      }
    }
  }
}
