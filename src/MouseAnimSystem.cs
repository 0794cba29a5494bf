using UnityEngine;
using DG.Tweening;

public class MouseAnimSystem : MonoBehaviour
{
    public static bool IsBusy;

    /// <summary>
    /// Shrinks the mouse away, then hides it at full scale again and calls onClosed.
    /// </summary>
    public void CloseAnim(System.Action onClosed)
    {
        IsBusy = true;
        transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            transform.localScale = Vector3.one;
            IsBusy = false;
            onClosed();
        });
    }
}
