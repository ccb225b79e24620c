/*
 * Event types for the dialog lifecycle. Push and pop requests and their finish notices each carry
 * a dialog name, while ClearDialog carries no data. Each Create(string) takes an instance from the
 * inherited parameterless Create and sets dialogName, so the name travels with the event object.
 */
using System;

namespace ZUIEvents
{
    public class DialogPush : FennoDorEventBase<DialogPush>
    {
        public String dialogName;

        public static DialogPush Create(string dialogName)
        {
            DialogPush e = DialogPush.Create();
            e.dialogName = dialogName;
            return e;
        }
    }

    public class DialogPushFinish : FennoDorEventBase<DialogPushFinish>
    {
        public String dialogName;

        public static DialogPushFinish Create(string dialogName)
        {
            DialogPushFinish e = DialogPushFinish.Create();
            e.dialogName = dialogName;
            return e;
        }
    }

    public class DialogPop : FennoDorEventBase<DialogPop>
    {
        public String dialogName;

        public static DialogPop Create(string dialogName)
        {
            DialogPop e = DialogPop.Create();
            e.dialogName = dialogName;
            return e;
        }
    }

    public class DialogPopFinish : FennoDorEventBase<DialogPopFinish>
    {
        public String dialogName;

        public static DialogPopFinish Create(string dialogName)
        {
            DialogPopFinish e = DialogPopFinish.Create();
            e.dialogName = dialogName;
            return e;
        }
    }

    /// <summary>
    /// With no fields and no factory of its own, ClearDialog is created only through the inherited
    /// Create.
    /// </summary>
    public class ClearDialog : FennoDorEventBase<ClearDialog>
    {
    }
}
