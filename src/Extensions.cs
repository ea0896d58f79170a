/*
 * Shorthands used across the UI: setters that find a child by path and set its text, sprite,
 * avatar or click action; parsers for strings and JSON values; number formatting; and two tween
 * helpers. The path setters need the node and its component to exist, as Host builds them.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using NumberExtension;

namespace MyExtension
{
    public static class Extensions
    {
        public static void SetText(this GameObject obj, string path, string text)
        {
            obj.transform.Find(path).GetComponent<Text>().text = text;
        }

        public static void SetSprite(this GameObject obj, string path, string spriteName)
        {
            obj.transform.Find(path).GetComponent<Image>().sprite = Resources.Load<Sprite>(spriteName);
        }

        public static void SetButton(this GameObject obj, string path, UnityAction action)
        {
            obj.transform.Find(path).GetComponent<Button>().onClick.AddListener(action);
        }

        public static void SetAvatar(this GameObject obj, string path, string avatar)
        {
            UserAvatar.Set(obj.transform.Find(path).GetComponent<Image>(), avatar);
        }

        public static void SetAvatarButton(this GameObject obj, string path, string avatarID, string userID)
        {
            obj.SetAvatar(path, avatarID);
            // With a null user id the avatar is shown but is not clickable.
            if (userID != null)
            {
                obj.SetButton(path, () => { UserProfile.Show(userID); });
            }
        }

        public static int ToInteger(this string text)
        {
            return int.Parse(text);
        }

        /// <summary>
        /// 1234567 gives "1.2M"; K, M and B with one decimal, smaller numbers as they are.
        /// </summary>
        public static string ToRangeNumber(this long number)
        {
            string[] units = { "B", "M", "K" };
            for (int i = 0; i < units.Length; i++)
            {
                // As i rises the unit goes 1e9, 1e6, 1e3, so the largest unit that fits is used.
                double unit = Math.Pow(1000, units.Length - i);
                if (number >= unit)
                {
                    // Floor trims rather than rounds. 1234567 / 1e6 * 10 = 12.34, floored to 12,
                    // gives "1.2M"; 1999 gives "1.9K"; 1000 gives "1K", because "0.#" drops a zero
                    // decimal. Numbers below 1000, negatives included, are printed as they are.
                    return (Math.Floor(number / unit * 10) / 10).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + units[i];
                }
            }
            return number.ToString();
        }

        public static bool ToBool(this JsonData data)
        {
            // A non-boolean value counts as true only for the text "true" or "1".
            return data.IsBoolean ? (bool)data : data.ToString() == "true" || data.ToString() == "1";
        }

        public static long ToLong(this JsonData data)
        {
            return long.Parse(data.ToString());
        }

        /// <summary>
        /// The sequence stops after the callback until something calls Play on it.
        /// </summary>
        public static Sequence AppendCallbackAndPause(this Sequence sequence, TweenCallback callback)
        {
            return sequence.AppendCallback(() =>
            {
                // Pause comes before the callback, so a callback that calls Play at once still
                // leaves the sequence running.
                sequence.Pause();
                callback();
            });
        }

        public static void RenderRunningNumber(this Text text, long value)
        {
            // The start value is parsed from the text shown now, so the number runs from the
            // displayed value to value over one second.
            long from = StringDataExtension.ToLong(text.text);
            string shown = text.text;
            DOTween.To(() => 0f, (progress) =>
            {
                // If anything else changes the text meanwhile, this tween stops writing, so a
                // newer animation or a direct set is not overwritten.
                if (text.text != shown) { return; }
                // With from 1000, value 2000 and progress 0.5, the text becomes 1500 in thousands
                // format.
                text.text = shown = ((long)(from + (value - from) * (double)progress)).ToThousandFormatString();
            }, 1f, 1f);
        }
    }
}
