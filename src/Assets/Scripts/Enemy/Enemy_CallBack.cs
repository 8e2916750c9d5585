using UnityEngine;
using dradevan.Tools;

/// <summary>
/// Relays animation events to the EnemyAction on the parent object, which must exist before any
/// event fires.
/// </summary>
public class Enemy_CallBack : MonoBehaviour {

    private EnemyAction enemyAction;            // 管理这个模型的脚本，因为模型是放置在敌人GameObject下面的。
	// Use this for initialization
	void Start () {
        enemyAction = transform.parent.gameObject.GetComponent<EnemyAction>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void JumpOutEnd()
    {
        enemyAction.JumpOutEnd();
    }

    public void Shoot()
    {
        enemyAction.Shoot();
    }

    public void ShootEnd()
    {
        enemyAction.ShootEnd();
    }
}
