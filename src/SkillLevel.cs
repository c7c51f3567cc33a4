/*
 * Exposes the latest instance statically; CloseSkill destroys its whole object.
 */
using UnityEngine;

public class SkillLevel : MonoBehaviour
{
    public static SkillLevel action;

    private void Awake()
    {
        action = this;
    }

    public void CloseSkill()
    {
        Destroy(gameObject);
    }
}
