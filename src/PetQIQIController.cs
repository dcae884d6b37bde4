/*
 * Shows the pet at one level. SetCurLevel stores the level and activates only the child whose name
 * equals the PetLevel name. SetUpgrade moves one level up with a scale-in tween and a sound.
 */
using DG.Tweening;
using Scripts.Entity;
using UnityEngine;

/// <summary>
/// 宠物琪琪：每个等级一个子节点（Bronze、Yellow、Silver），只显示当前等级
/// </summary>
public class PetQIQIController : MonoBehaviour
{
    public PetLevel CurLevel;

    public void SetCurLevel(uint level)
    {
        CurLevel = (PetLevel)level;
        foreach (Transform child in transform)
        {
            // Matched by name, so each child must be named exactly as a PetLevel value; a level
            // with no matching child hides them all.
            child.gameObject.SetActive(child.name == CurLevel.ToString());
        }
    }

    // 升到下一级，新形象从小放大
    public void SetUpgrade()
    {
        // Silver is treated as the top level, so upgrading there does nothing.
        if (CurLevel == PetLevel.Silver)
        {
            return;
        }
        SetCurLevel((uint)CurLevel + 1);
        Transform pet = transform.Find(CurLevel.ToString());
        pet.localScale = Vector3.zero;
        pet.DOScale(Vector3.one, 1f);
        AudioController.Instance.PlayAudio(AudioController.AudioType.PetAudio, (int)AudioController.PetType.Pway, false);
    }
}
