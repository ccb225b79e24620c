namespace ZSocial
{
    //enum
    public enum ActionResult { Success, Fail, Cancel }
}
