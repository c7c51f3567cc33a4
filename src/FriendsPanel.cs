/*
 * Registers itself as the static panel on init and forwards the connect button to the login call
 * on FaceBookApi.Action.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendsPanel : FriendsPanelBase
{
    public static FriendsPanel panel;

    //初始化UI时调用
    public override void InitUI()
    {
        panel = this;

    }

    public override void OnConnect_Button()
    {
        FaceBookApi.Action.FackBookLogin();
        
    }
}
