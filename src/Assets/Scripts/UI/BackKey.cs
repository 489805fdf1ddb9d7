/*
 * Forwards each Escape key press, checked once per frame, to BaseUI.OnBackCommand.
 */
using UnityEngine;

/// <summary>
/// 主菜单场景中把返回键交给界面堆栈
/// </summary>
public class BackKey : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) BaseUI.OnBackCommand();
    }
}
