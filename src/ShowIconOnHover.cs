/*
 * Offers Awake, Show and Hide hooks for hover events; none of them changes anything as written.
 */
using UnityEngine;

public class ShowIconOnHover : MonoBehaviour
{
    private void Awake()
    {
        
    }

    public void Show()
    {
       
    }

    public void Hide()
    {
        
    }
}
