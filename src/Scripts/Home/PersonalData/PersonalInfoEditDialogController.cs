/*
 * Drives the dialog for editing personal information, and also provides shared helpers used by
 * other screens. These helpers build the avatar picker from Resources sprites, build a
 * year/month/day birthday picker that writes yyyy-MM-dd text, and select or read dropdown options
 * by their text. On enable the form is filled from PersonalInfoController's userInfo, or from
 * GlobalController's UserInfo if that is null. OnSave validates the form, keeps the new info in
 * savingInfo and sends it. OnSaved, called when the server confirms, copies savingInfo into
 * GlobalController's UserProfile and hides the dialog.
 */
using System;
using Scripts.Entity;
using Scripts.Home.UserProfile;
using Scripts.NetWork;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 编辑个人信息弹框的控制器。头像、生日、地区的选择也供个人信息界面和完善资料弹框使用
    /// </summary>
    public class PersonalInfoEditDialogController
    {
        private static readonly PersonalInfoEditDialogController singleInstance = new PersonalInfoEditDialogController();
        /// <summary>
        /// Resources path prefix; avatar n loads from Resources/Sprites/Avatar/n.
        /// </summary>
        private const string AvatarPath = "Sprites/Avatar/";
        /// <summary>
        /// The number of year options, which also caps how many years back a birthday can go.
        /// </summary>
        private const int YearCount = 100;

        private PersonalInfoEditDialogView personalInfoEditDialogView;
        /// <summary>
        /// The avatar number picked in this dialog. OnEnable seeds it, and the picker callback
        /// changes it.
        /// </summary>
        private uint avatarIndex;
        /// <summary>
        /// 已发送、等待服务器确认的个人信息
        /// </summary>
        private UserInfo savingInfo;

        public static PersonalInfoEditDialogController Instance
        {
            get { return singleInstance; }
        }

        private PersonalInfoEditDialogController()
        {
        }

        public void InitWithView(BaseView view)
        {
            personalInfoEditDialogView = view as PersonalInfoEditDialogView;
            // Binding loads every avatar sprite and fills the date dropdowns once, so InitWithView
            // should run only once per view.
            BindAvatarPicker(personalInfoEditDialogView.avatar, personalInfoEditDialogView.allAvatar, index => avatarIndex = (uint)index);
            BindBirthday(personalInfoEditDialogView.yearDropdown, personalInfoEditDialogView.monthDropdown, personalInfoEditDialogView.dayDropdown, personalInfoEditDialogView.mBirthdayText);
            personalInfoEditDialogView.closeButton.onClick.AddListener(OnClose);
            personalInfoEditDialogView.saveButton.onClick.AddListener(OnSave);
        }

        public void OnEnable()
        {
            // Prefers the info held by PersonalInfoController and falls back to the global user
            // info.
            UserInfo userInfo = PersonalInfoController.Instance.userInfo ?? GlobalController.Instance.UserInfo;
            if (userInfo == null)
            {
                // With no info from either source, the form keeps whatever it showed last.
                return;
            }
            avatarIndex = userInfo.faceid;
            ShowAvatar(personalInfoEditDialogView.avatar, personalInfoEditDialogView.allAvatar, (int)avatarIndex);
            personalInfoEditDialogView.userNameInput.text = userInfo.szName;
            personalInfoEditDialogView.maleToggle.isOn = userInfo.szSex == "0";
            personalInfoEditDialogView.femaleToggle.isOn = userInfo.szSex != "0";
            ShowBirthday(personalInfoEditDialogView.yearDropdown, personalInfoEditDialogView.monthDropdown, personalInfoEditDialogView.dayDropdown, personalInfoEditDialogView.mBirthdayText, userInfo.szBirthdayDate);
            personalInfoEditDialogView.telephoneInput.text = userInfo.szMobile;
            SelectOption(personalInfoEditDialogView.provinceDropdown, userInfo.szPriove);
            SelectOption(personalInfoEditDialogView.cityDropdown, userInfo.szCity);
            personalInfoEditDialogView.MyAddressText.text = userInfo.szAddress;
        }

        /// <summary>
        /// 保存：姓名和电话不能为空，修改结果由PersonalInfoModel的20023回调处理
        /// </summary>
        private void OnSave()
        {
            GlobalController.Instance.OnClickButton();
            string userName = personalInfoEditDialogView.userNameInput.text.Trim();
            string mobile = personalInfoEditDialogView.telephoneInput.text.Trim();
            if (!CheckInput(userName, mobile))
            {
                return;
            }
            // Kept until OnSaved confirms it, so the local profile changes only after the server
            // accepts the update.
            savingInfo = new UserInfo
            {
                userid = GlobalController.Instance.UserProfile.userid,
                faceid = avatarIndex,
                szName = userName,
                szSex = personalInfoEditDialogView.maleToggle.isOn ? "0" : "1",
                szBirthdayDate = personalInfoEditDialogView.mBirthdayText.text,
                szMobile = mobile,
                szPriove = GetOption(personalInfoEditDialogView.provinceDropdown),
                szCity = GetOption(personalInfoEditDialogView.cityDropdown),
                szAddress = personalInfoEditDialogView.MyAddressText.text.Trim()
            };
            GlobalController.Instance.ShowLoading("");
            NetHelper.Instance.AlterUserInfo(savingInfo);
        }

        /// <summary>
        /// 服务器确认修改：更新本地资料并关闭弹框
        /// </summary>
        public void OnSaved()
        {
            GlobalController.Instance.HideLoading();
            // Clears the pending info so a repeated confirmation cannot copy it again.
            if (savingInfo != null)
            {
                SaveToProfile(savingInfo);
                savingInfo = null;
            }
            if (personalInfoEditDialogView)
            {
                personalInfoEditDialogView.Hide();
            }
        }

        private void OnClose()
        {
            GlobalController.Instance.OnClickButton();
            personalInfoEditDialogView.Hide();
        }

        /// <summary>
        /// Callers pass trimmed text, so a name or phone number of only spaces is rejected as
        /// empty. The name is checked first, so only one warning is shown.
        /// </summary>
        public bool CheckInput(string userName, string mobile)
        {
            if (userName == "")
            {
                Alert.Instance.ShowWarn("请填写姓名！");
                return false;
            }
            if (mobile == "")
            {
                Alert.Instance.ShowWarn("请填写联系电话！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies every editable field into GlobalController's UserProfile but leaves userid
        /// unchanged.
        /// </summary>
        public void SaveToProfile(UserInfo userInfo)
        {
            var profile = GlobalController.Instance.UserProfile;
            profile.faceid = userInfo.faceid;
            profile.szName = userInfo.szName;
            profile.szSex = userInfo.szSex;
            profile.szBirthdayDate = userInfo.szBirthdayDate;
            profile.szMobile = userInfo.szMobile;
            profile.szPriove = userInfo.szPriove;
            profile.szCity = userInfo.szCity;
            profile.szAddress = userInfo.szAddress;
        }

        /// <summary>
        /// 把头像图片（Resources/Sprites/Avatar/0、1、2…）逐个加到allAvatar下，头像编号即子节点序号
        /// </summary>
        /// <param name="selectable">可点选时点击头像调用onSelect(编号)</param>
        public void LoadAllAvatar(Transform allAvatar, bool selectable, Action<int> onSelect = null)
        {
            // The loop has no upper bound and stops at the first sprite number that fails to load.
            // For example, if sprites 0, 1, 2 and 4 exist, only 0 to 2 are added.
            for (int i = 0; ; i++)
            {
                Sprite sprite = Resources.Load<Sprite>(AvatarPath + i);
                if (sprite == null)
                {
                    return;
                }
                GameObject item = new GameObject(i.ToString());
                // Passing false keeps the item's local layout values instead of preserving its
                // world position under the new parent.
                item.transform.SetParent(allAvatar, false);
                item.AddComponent<Image>().sprite = sprite;
                if (selectable)
                {
                    // Copies the loop counter so each button's lambda captures its own avatar
                    // number rather than the shared loop variable.
                    int index = i;
                    item.AddComponent<Button>().onClick.AddListener(() => onSelect(index));
                }
            }
        }

        /// <summary>
        /// 点击头像展开或收起头像列表，选中后显示在头像上
        /// </summary>
        public void BindAvatarPicker(Button avatar, Transform allAvatar, Action<int> onSelect)
        {
            // The list shown or hidden is the grandparent of the avatar container, not the
            // container itself.
            GameObject avatarList = allAvatar.parent.parent.gameObject;
            LoadAllAvatar(allAvatar, true, index =>
            {
                GlobalController.Instance.OnClickButton();
                ShowAvatar(avatar, allAvatar, index);
                avatarList.SetActive(false);
                onSelect(index);
            });
            // Clicking the current avatar toggles the list open or closed.
            avatar.onClick.AddListener(() => avatarList.SetActive(!avatarList.activeSelf));
        }

        public void ShowAvatar(Button avatar, Transform allAvatar, int index)
        {
            // An index at or beyond the number of loaded avatars leaves the current image
            // unchanged.
            if (index < allAvatar.childCount)
            {
                avatar.GetComponent<Image>().sprite = allAvatar.GetChild(index).GetComponent<Image>().sprite;
            }
        }

        /// <summary>
        /// 年（今年起往前100年）、月、日下拉框，选择结果以yyyy-MM-dd写入birthdayText
        /// </summary>
        public void BindBirthday(Dropdown year, Dropdown month, Dropdown day, Text birthdayText)
        {
            // Option i is the year (current year - i), so option 0 is this year and option 99 is
            // 99 years ago. Months and days are stored as values 0-based, one less than the
            // displayed number.
            SetOptions(year, YearCount, i => (DateTime.Now.Year - i).ToString());
            SetOptions(month, 12, i => (i + 1).ToString());
            SetOptions(day, 31, i => (i + 1).ToString());
            // Any change to year, month or day rebuilds the birthday text, and may clamp the day
            // to the month's length.
            year.onValueChanged.AddListener(index => UpdateBirthday(year, month, day, birthdayText));
            month.onValueChanged.AddListener(index => UpdateBirthday(year, month, day, birthdayText));
            day.onValueChanged.AddListener(index => UpdateBirthday(year, month, day, birthdayText));
        }

        /// <summary>
        /// 无法解析的生日显示为今天
        /// </summary>
        public void ShowBirthday(Dropdown year, Dropdown month, Dropdown day, Text birthdayText, string birthday)
        {
            DateTime date;
            // Parses with the current culture; a null, empty or unparsable string falls back to
            // today.
            if (!DateTime.TryParse(birthday, out date))
            {
                date = DateTime.Now;
            }
            // The dropdown index is how many years ago the birth year was, clamped to the option
            // range. A birth year 30 years back gives 30; a future year gives 0; a year 150 years
            // back gives 99.
            year.value = Math.Min(Math.Max(DateTime.Now.Year - date.Year, 0), YearCount - 1);
            month.value = date.Month - 1;
            day.value = date.Day - 1;
            // Called directly so the text is rebuilt even when none of the assignments changed a
            // dropdown value.
            UpdateBirthday(year, month, day, birthdayText);
        }

        private void UpdateBirthday(Dropdown year, Dropdown month, Dropdown day, Text birthdayText)
        {
            int y = DateTime.Now.Year - year.value;
            // Example: February of a non-leap year with day value 30 (the 31st) gives 28 days, so
            // day.value becomes 27 and the text ends in -02-28. Setting day.value fires the day
            // listener, which runs this method again with the clamped value.
            int days = DateTime.DaysInMonth(y, month.value + 1);
            if (day.value >= days)
            {
                day.value = days - 1;
            }
            birthdayText.text = new DateTime(y, month.value + 1, day.value + 1).ToString("yyyy-MM-dd");
        }

        private void SetOptions(Dropdown dropdown, int count, Func<int, string> getText)
        {
            // Clears existing options so that calling it again rebuilds the list instead of
            // extending it.
            dropdown.options.Clear();
            for (int i = 0; i < count; i++)
            {
                dropdown.options.Add(new Dropdown.OptionData(getText(i)));
            }
        }

        public string GetOption(Dropdown dropdown)
        {
            // Returns an empty string when the selected index has no option, for example when the
            // list is empty.
            return dropdown.options.Count > dropdown.value ? dropdown.options[dropdown.value].text : "";
        }

        public void SelectOption(Dropdown dropdown, string text)
        {
            // Selection matches option text exactly. Text that is not among the options and is not
            // empty is appended as a new option and selected. Null or empty text with no match
            // leaves the current selection unchanged.
            int index = dropdown.options.FindIndex(option => option.text == text);
            if (index < 0 && !string.IsNullOrEmpty(text))
            {
                dropdown.options.Add(new Dropdown.OptionData(text));
                index = dropdown.options.Count - 1;
            }
            if (index >= 0)
            {
                dropdown.value = index;
            }
        }
    }
}
