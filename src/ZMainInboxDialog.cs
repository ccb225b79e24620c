/*
 * Inbox dialog that splits mail into a system page and a friend page, each sorted newest first. It
 * opens on the page that has mail.
 */
using System.Collections.Generic;
using System.Linq;
using ZJson;

public class ZMainInboxDialog : FennoDorDialogBase
{
    public ZMainMailPage systemPage;
    public ZMainMailPage friendPage;

    public void Init(List<Mail> mails)
    {
        // Only content.type "system" goes to the system page. Every other type, including an empty
        // one, lands on the friend page.
        systemPage.Init(mails.Where(mail => mail.content.type == "system").OrderByDescending(mail => mail.createdTime).ToList());
        friendPage.Init(mails.Where(mail => mail.content.type != "system").OrderByDescending(mail => mail.createdTime).ToList());
		// Opens on the friend page only when system is empty and friends has mail. When both are
		// empty, the system page is shown.
		if (systemPage.GetMails().Count == 0 && friendPage.GetMails().Count > 0)
		{
			systemPage.Unselect();
			friendPage.Select();
		}
		else
		{
			systemPage.Select();
			friendPage.Unselect();
		}
    }

    public void OnSystem()
    {
		systemPage.Select();
		friendPage.Unselect();
    }

    public void OnFriends()
    {
		systemPage.Unselect();
		friendPage.Select();
    }
}
