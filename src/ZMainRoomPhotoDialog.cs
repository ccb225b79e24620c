/*
 * Shows a captured room screenshot and lets the player save or share it. init asks for a capture,
 * and the saved file is decoded into a texture and sprite shown on roomPhoto. Buttons and close do
 * nothing until setCanOperate is called. Saving copies the current file to the next indexed name
 * for the gallery; when that is done, the current file is deleted and the copy becomes current.
 * Closing pops the dialog, then deletes the file and frees the texture and sprite.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ZMainRoomPhotoDialog : FennoDorDialogBase
{
    public Image roomPhoto;

    private string m_filePath;
    private bool m_isSavingPhoto;
    /// <summary>
    /// Index in the file name, raised by one after each finished gallery save.
    /// </summary>
    private int m_photoIndex;
    private bool m_canOperate;
    private Texture2D m_photoTexture;
    private Sprite m_photoSprite;

    void Awake()
    {
        this.GetEventComp().Listen<SDKManagerEvents.SaveImageToGalleryDone>((e) => 
        {
            m_isSavingPhoto = false;
            deleteFile(m_filePath);
            m_filePath = getNewFilePath();
            m_photoIndex += 1;
        });
    }

    public string filePath
    {
        get
        {
            return m_filePath;
        }
    }

    public void init()
    {
        m_filePath = null;
        m_photoIndex = 0;
        m_canOperate = false;

        // The name has the form p_<local time as yyMMddhhmmss>_0.jpg, and getNewFilePath later
        // replaces only the part after the last underscore.
        string imageName = string.Format("p_{0}_{1}.jpg", ZTimeUtils.GetLocalStableDateTime().ToString("yyMMddhhmmss"), m_photoIndex);
        GetEventComp().Send(GameEvents.ShareCaptureImage.Create(imageName, 
            (string filePath) => 
            { 
                onImageSavedLocally(filePath); 
            }, 
            false, Screen.width, Screen.height));
        this.GetEventComp().Send(GameEvents.PlaySound.Create("ui_photo", 1.0f, null, false));
    }

    public void setCanOperate()
    {
        m_canOperate = true;
    }

    public override void OnClose()
    {
        if (!m_canOperate)
        {
            return;
        }
        // The file cleanup and texture release run only once the pop completes.
        Singleton<ZUIManager>.Instance.PopDialog(this,
            () =>
            {
                deleteFile(m_filePath);
                releasePhoto();
            });
        this.GetEventComp().Send(GameEvents.ZGTP_CloseRoomPhotoDialog.Create());
    }

    public void onSave()
    {
        if (!m_canOperate)
        {
            return;
        }
        // Allows one save at a time; the flag clears when SaveImageToGalleryDone arrives.
        if (m_isSavingPhoto)
        {
            return;
        }
        generateNewFile();
        ZPlatformUtils.Instance.SaveImageToGallery("MyHome", m_filePath);
        m_isSavingPhoto = true;
    }

    public void onShare()
    {
        if (!m_canOperate)
        {
            return;
        }
        this.GetEventComp().Send(GameEvents.SharePhoto.Create("room_photo_share"));
    }

    /// <summary>
    /// Paths that do not exist are ignored. Otherwise any earlier photo is released first and the
    /// bytes are decoded.
    /// </summary>
    private void onImageSavedLocally(string theFilePath)
    {
        if (!File.Exists(theFilePath))
        {
            return;
        }
        m_filePath = theFilePath;

        byte[] bytes = File.ReadAllBytes(theFilePath);
        releasePhoto();
        // The 2×2 size is a placeholder, because LoadImage resizes the texture to the image. The
        // sprite covers the whole texture, centered, at 100 pixels per unit.
        Texture2D tempTexture = new Texture2D(2, 2);
        m_photoTexture = tempTexture;
        tempTexture.LoadImage(bytes);
        Sprite temp = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f), 100);
        m_photoSprite = temp;
        if (temp != null)
        {
            roomPhoto.overrideSprite = temp;
        }
    }

    /// <summary>
    /// Destroys the sprite and texture this dialog created, first detaching the sprite from
    /// roomPhoto if it is still shown.
    /// </summary>
    private void releasePhoto()
    {
        if (m_photoSprite != null)
        {
            if (roomPhoto.overrideSprite == m_photoSprite)
            {
                roomPhoto.overrideSprite = null;
            }
            Destroy(m_photoSprite);
            m_photoSprite = null;
        }
        if (m_photoTexture != null)
        {
            Destroy(m_photoTexture);
            m_photoTexture = null;
        }
    }

    private void generateNewFile()
    {
        string newFilePath = getNewFilePath();
        File.Copy(m_filePath, newFilePath);
    }

    /// <summary>
    /// Keeps everything up to and including the last underscore and appends the index plus one, so
    /// ".../p_X_0.jpg" with index 0 gives ".../p_X_1.jpg".
    /// </summary>
    private string getNewFilePath()
    {
        int idx = m_filePath.LastIndexOf("_");
        string newFilePath = string.Format("{0}{1}.jpg", m_filePath.Substring(0, idx + 1), m_photoIndex + 1);
        return newFilePath;
    }

    private void deleteFile(string filePath)
    {
        if (File.Exists(filePath))
        {
            File.Delete(m_filePath);
        }
    }
}
