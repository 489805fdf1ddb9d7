/*
 * Runs a tap-to-start countdown popup. Show slides the hint in and keeps this component disabled
 * until that tween ends, so Update and its click check only run afterwards. A mouse press calls
 * StartCountDown, which slides the hint away and then plays the entries of nums one after another
 * through ShowNum. After the last entry, Hide sends START_GAME and clears the static
 * startCountDown flag, which blocks further presses while the countdown runs.
 */
using UnityEngine;
using System;
using IceEngine.Patterns;
using System.Collections.Generic;

public class CountDownShow : BasePopupUI
{
    public Transform hint;
    public List<GameObject> nums;
    public static bool startCountDown = false;

    public override void Show()
    {
        base.Show();
        this.enabled = false;//显示动画完后在激活enabled，以便鼠标点击可用
        var trans = this.transform;
        // The hint starts at x 1000 and eases to x -70 with a BackOut overshoot.
        hint.position = new Vector3(1000, 0, 0);
        Go.to(hint, 0.4f, new GoTweenConfig()
            .position(new Vector3(-70, 0, 0))
            .setEaseType(GoEaseType.BackOut)
            .onComplete(delegate(AbstractGoTween c)
            {
                this.enabled = true;//显示动画完后在激活enabled，以便鼠标点击可用
                var pos = hint.transform.position;
				pos.z -= 1;
				hint.transform.position = pos;
            })
        );

        // All digits are hidden up front so a repeated Show starts clean; ShowNum turns them back
        // on one at a time.
        for (int i = 0; i < nums.Count; i++)
        {
            var num = nums[i];
            num.SetActiveRecursively(false);
        }
    }

    public override void Hide()
    {
        base.Hide();
        Facade.Instance.SendNotification(Notifications.START_GAME);
        startCountDown = false;
    }

    private void Update()
    {
        if (!parentEnabled) parentEnabled = true;
        // The press is ignored while the game is paused or once a countdown is already running.
        if (!Global.m_gamePause && !startCountDown && Input.GetMouseButtonDown(0))
        {
            StartCountDown();
        }
    }

    private void StartCountDown()
    {
        // The flag is set before the tween, so presses during the 0.3 s slide-out cannot start a
        // second chain.
        startCountDown = true;
        Go.to(hint, 0.3f, new GoTweenConfig()
            .position(new Vector3(-4000, 0, 0))
            .setEaseType(GoEaseType.BackIn)
            .onComplete(delegate(AbstractGoTween c)
            {
                ShowNum(0);
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.start);
            })
        );
    }

    private void ShowNum(int idx)
    {
        // Precondition: nums must hold at least one entry, since the chain always starts at index
        // 0.
        var num = nums[idx];
        num.SetActiveRecursively(true);
        var trans = num.transform;
        // Each digit drops from y 1000 to the origin in 0.6 s and then fades out in 0.3 s, so it
        // takes 0.9 s; three digits give about 2.7 s before Hide.
        trans.position = new Vector3(0, 1000, 0);
        var sp = trans.GetComponent<UISprite>();
        sp.alpha = 1;
        Go.to(trans, 0.6f, new GoTweenConfig()
            .position(new Vector3(0, 0, 0))
            .setEaseType(GoEaseType.BounceOut)
            .onComplete(delegate(AbstractGoTween c)
            {
                Go.to(sp, 0.3f, new GoTweenConfig()
                    .floatProp("alpha", 0)
                    .onComplete(delegate(AbstractGoTween cc)
                    {
                        trans.gameObject.SetActiveRecursively(false);
                        // idx is this call's own copy, so the increment moves to the next digit;
                        // when it reaches nums.Count the popup hides instead.
                        if (++idx < nums.Count)
                        {
                            ShowNum(idx);
                        }
                        else
                        {
                            Hide();
                        }
                    })
                );
            })
        );
    }
}
