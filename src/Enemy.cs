/*
 * Map enemy built on MovingObject. On Start it registers with GameManager and locks onto the
 * Player. MoveEnemy steps toward the player, though only every other call actually moves. When the
 * step is blocked by the player, it starts a battle with this enemy's id, switches the camera to
 * battle, and removes and destroys itself.
 */
using UnityEngine;

public class Enemy : MovingObject {

    public int playerDamage;
    private Animator animator;
    private Transform target;
    private bool skipMove;
    public int id;
    public AudioClip attack1;
    public AudioClip attack2;

    protected override void Start() {
    	GameManager.instance.AddEnemyToList(this);
    	animator = GetComponent<Animator>();
    	target = GameObject.FindGameObjectWithTag("Player").transform;
    	base.Start();
    }

    protected override void AttemptMove<T>(int xDir, int yDir) {
    	// skipMove flips on each call, so an enemy moves on alternate turns only.
    	if(skipMove) {
    		skipMove = false;
    		return;
    	}

    	base.AttemptMove<T>(xDir, yDir);
    	skipMove = true;
    }

    public void MoveEnemy() {
    	int xDir = 0;
    	int yDir = 0;

    	// The enemy moves vertically only when it shares the player's column, otherwise
    	// horizontally. At (3,2) with the player at (3,5), it steps up, yDir 1.
    	if(Mathf.Abs(target.position.x - transform.position.x) < float.Epsilon) {
    		yDir = target.position.y > transform.position.y ? 1 : -1;
    	} else {
    		xDir = target.position.x > transform.position.x ? 1 : -1;
    	}

    	AttemptMove<Player>(xDir, yDir);
    }

    protected override void OnCantMove<T>(T component)
    {
    	// The battle is set up from this enemy's id before it leaves the list and is destroyed.
    	GameManager.instance.SetLimbo(true);
    	animator.SetTrigger("enemyAttack");
    	SoundManager.instance.RandomizeSfx(attack1, attack2);
    	GameManager.instance.BattleSetup(id);
    	CameraMovement.ChangeStateBattle();
    	GameManager.instance.RemoveEnemyFromList(this);
    	Destroy(gameObject);


    }

    public void EnemyHit () {
    	animator.SetTrigger("enemyHit");
    	// Removed from GameManager's list in the same way as when a battle starts, then destroyed.
    	GameManager.instance.RemoveEnemyFromList(this);
        Destroy(gameObject);
    }

    public int ReturnID() {
    	return id;
    }
}
