/*
 * Opens the VK community page for a numeric id through Application.OpenURL.
 */
using UnityEngine;

public static class VkHelper
{
    public static void OpenVkPublicPage(int id)
    {
        Application.OpenURL("https://vk.com/club" + id);
    }
}
