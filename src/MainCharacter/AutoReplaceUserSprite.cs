/*
 * Replaces matching UI Image sprites under this object with the avatar of the currently selected
 * character, and repeats the swap whenever StaticParams reports a character change. An Image
 * matches when its sprite's name equals the name of findUserSprite, or findUserSpriteName when
 * findUserSprite is unset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MainCharacter
{
    public class AutoReplaceUserSprite : MonoBehaviour
    {
        [Tooltip("Либо укажите спрайты которые необходимо будет заменить в дочерних компонентах (необязательно)")]
        public Sprite findUserSprite;
        [Header("Этот скрипт предназначен для автоматической", order = 0)]
        [Header("замены спрайтов в дочерних компонентах", order = 1)]
        [Header("в соответствии с выбранным персонажем", order = 2)]
        [Header("указанным в переменной selectedCharacterID", order = 3)]
        [Space(50, order = 4)]
        [Tooltip("Укажите имя спрайтов которые нужно заменить в дочерних компонентах (по умолчанию - user)")]
        public string findUserSpriteName = "user";
        
        [Space(20)]
        [Tooltip(
            "Заполните список спрайтов которыми будет заменятся выже указанный спрайт. Будет взят спрайт соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey")]
        private int charId = -1;

        /// <summary>
        /// Swapped Images are remembered because their sprite no longer carries the searched name
        /// afterwards; later calls re-apply the new avatar to them through this list.
        /// </summary>
        private List<UnityEngine.UI.Image> changedComponents = new List<UnityEngine.UI.Image>();

        private void Start()
        {
            // Subscribing before the first replace means character changes after Start are picked
            // up; OnDestroy removes the handler.
            StaticParams.onCharChanged += DoReplace;
            DoReplace();
        }

        void OnDestroy()
        {
            StaticParams.onCharChanged -= DoReplace;
        }

        void DoReplace()
        {
            charId = StaticParams.GetCharID();
            Sprite charsprite = SelectCharacter.Instance.GetCurrentChar().avatar;
            // With no avatar nothing is replaced, and earlier swaps keep the old sprite.
            if (charsprite == null)
                return;
            // Passing true includes inactive children, so hidden panels get the avatar too.
            foreach (var image in GetComponentsInChildren<UnityEngine.UI.Image>(true))
            {
                if (findUserSprite == null)
                {
                    if (image.sprite && image.sprite.name.Equals(findUserSpriteName))
                    {
                        image.sprite = charsprite;
                        changedComponents.Add(image);
                    }
                }
                else
                {
                    if (image.sprite && image.sprite.name.Equals(findUserSprite.name))
                    {
                        image.sprite = charsprite;
                        changedComponents.Add(image);
                    }
                }
                    
            }

            foreach (var component in changedComponents)
            {
                // Entries can be destroyed Images, which compare equal to null in Unity and are
                // skipped.
                if (component != null)
                    component.sprite = charsprite;
            }
        }

        public void Refresh()
        {
            DoReplace();
        }
        
    }
}
