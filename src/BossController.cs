using UnityEngine;

public class BossController : MonoBehaviour
{
    // The prefab's value is the starting HP; GameController raises it on later waves.
    public int hp;

    public void SetHP(int newHP)
    {
        hp = newHP;
    }

    public void DecreaseHP()
    {
        hp -= 1;
        if (hp <= 0)
        {
            DestroySelf();
        }
    }

    public void BossUpgrade(int level)
    {
        GetComponent<WeaponController>().BossUpgrade(level);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
