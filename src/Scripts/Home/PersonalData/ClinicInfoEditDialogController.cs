/*
 * Fills the clinic edit dialog from the record ClinicContentController last showed, and sends the
 * edited record back. OnEnable copies each field into the inputs and dropdowns, maps the doctor id
 * to a dropdown index, and maps the comma list of reasons to toggles. OnSave runs both mappings in
 * reverse and sends one AlterClinicInfo request. The dialog stays open behind the loading mask
 * until OnSaved hides it.
 */
using System;
using System.Collections.Generic;
using Scripts.Entity;
using Scripts.NetWork;
using UnityEngine.UI;

namespace Scripts.Home.PersonalData
{
    /// <summary>
    /// 编辑诊疗信息弹框的控制器，修改结果由ClinicContentModel的20022回调处理
    /// </summary>
    public class ClinicInfoEditDialogController
    {
        private static readonly ClinicInfoEditDialogController singleInstance = new ClinicInfoEditDialogController();

        private ClinicInfoEditDialogView clinicInfoEditDialogView;

        public static ClinicInfoEditDialogController Instance
        {
            get { return singleInstance; }
        }

        private ClinicInfoEditDialogController()
        {
        }

        public void InitWithView(BaseView view)
        {
            clinicInfoEditDialogView = view as ClinicInfoEditDialogView;
            clinicInfoEditDialogView.closeButton.onClick.AddListener(OnClose);
            clinicInfoEditDialogView.saveButton.onClick.AddListener(OnSave);
        }

        /// <summary>
        /// 以诊疗信息界面最后显示的记录填入
        /// </summary>
        public void OnEnable()
        {
            ClinicInfo clinicInfo = ClinicContentController.Instance.ClinicInfo ?? new ClinicInfo();
            // A null record or doctor list falls back to an empty one, so a dialog opened before
            // they arrive shows blanks instead of failing.
            List<Doctor> doctors = HomeController.Instance.Doctors ?? new List<Doctor>();
            clinicInfoEditDialogView.doctorDropdown.options = doctors.ConvertAll(doctor => new Dropdown.OptionData(doctor.szname));
            // FindIndex gives -1 when the doctor is missing, and Max turns that into 0: with
            // doctor ids [7, 9], id 9 selects index 1 and id 4 selects the first doctor.
            clinicInfoEditDialogView.doctorDropdown.value = Math.Max(doctors.FindIndex(doctor => doctor.doctorid == clinicInfo.doctorid), 0);
            clinicInfoEditDialogView.ucvaLeftInput.text = clinicInfo.ucva_lefteye;
            clinicInfoEditDialogView.ucvaRightInput.text = clinicInfo.ucva_righteye;
            clinicInfoEditDialogView.redressLeftInput.text = clinicInfo.redress_sight_lefteye;
            clinicInfoEditDialogView.redressRightInput.text = clinicInfo.redress_sight_righteye;
            clinicInfoEditDialogView.lquguangInput.text = clinicInfo.lquguang;
            clinicInfoEditDialogView.lDcInput.text = clinicInfo.lDc;
            clinicInfoEditDialogView.lDsInput.text = clinicInfo.lDs;
            clinicInfoEditDialogView.rquguangInput.text = clinicInfo.rquguang;
            clinicInfoEditDialogView.rDcInput.text = clinicInfo.rDc;
            clinicInfoEditDialogView.rDsInput.text = clinicInfo.rDs;
            // These dropdowns store the option index itself as the value, so the option order must
            // match the numbers the record holds.
            clinicInfoEditDialogView.lNormlDropdown.value = (int)clinicInfo.lNorml;
            clinicInfoEditDialogView.rNormlDropdown.value = (int)clinicInfo.rNorml;
            clinicInfoEditDialogView.nystagmusDropdown.value = (int)clinicInfo.nystagmus;
            clinicInfoEditDialogView.eyeTypeDropdown.value = (int)clinicInfo.eyetypeid;
            // resion holds 1-based toggle numbers, so "2,4" turns on toggles 1 and 3; null becomes
            // "", whose split matches no number, so every toggle goes off.
            string[] reasons = (clinicInfo.resion ?? "").Split(',');
            for (int i = 0; i < clinicInfoEditDialogView.reasonToggles.Count; i++)
            {
                clinicInfoEditDialogView.reasonToggles[i].isOn = Array.IndexOf(reasons, (i + 1).ToString()) >= 0;
            }
        }

        private void OnSave()
        {
            GlobalController.Instance.OnClickButton();
            List<Doctor> doctors = HomeController.Instance.Doctors ?? new List<Doctor>();
            List<string> reasons = new List<string>();
            for (int i = 0; i < clinicInfoEditDialogView.reasonToggles.Count; i++)
            {
                if (clinicInfoEditDialogView.reasonToggles[i].isOn)
                {
                    reasons.Add((i + 1).ToString());
                }
            }
            // The doctor id is read by dropdown index from the current Doctors list, so it relies
            // on the options having been built from that same list, and it is 0 when there are no
            // doctors. Texts are trimmed and the reasons joined back, so toggles 0 and 2 give
            // "1,3".
            ClinicInfo clinicInfo = new ClinicInfo
            {
                doctorid = doctors.Count > 0 ? doctors[clinicInfoEditDialogView.doctorDropdown.value].doctorid : 0,
                ucva_lefteye = clinicInfoEditDialogView.ucvaLeftInput.text.Trim(),
                ucva_righteye = clinicInfoEditDialogView.ucvaRightInput.text.Trim(),
                redress_sight_lefteye = clinicInfoEditDialogView.redressLeftInput.text.Trim(),
                redress_sight_righteye = clinicInfoEditDialogView.redressRightInput.text.Trim(),
                lquguang = clinicInfoEditDialogView.lquguangInput.text.Trim(),
                lDc = clinicInfoEditDialogView.lDcInput.text.Trim(),
                lDs = clinicInfoEditDialogView.lDsInput.text.Trim(),
                rquguang = clinicInfoEditDialogView.rquguangInput.text.Trim(),
                rDc = clinicInfoEditDialogView.rDcInput.text.Trim(),
                rDs = clinicInfoEditDialogView.rDsInput.text.Trim(),
                lNorml = (uint)clinicInfoEditDialogView.lNormlDropdown.value,
                rNorml = (uint)clinicInfoEditDialogView.rNormlDropdown.value,
                nystagmus = (uint)clinicInfoEditDialogView.nystagmusDropdown.value,
                eyetypeid = (uint)clinicInfoEditDialogView.eyeTypeDropdown.value,
                resion = string.Join(",", reasons)
            };
            GlobalController.Instance.ShowLoading("");
            // No local record changes here; only the request carries the edit.
            NetHelper.Instance.AlterClinicInfo(clinicInfo);
        }

        /// <summary>
        /// 服务器确认修改：关闭弹框
        /// </summary>
        public void OnSaved()
        {
            GlobalController.Instance.HideLoading();
            // Unity's check is false for a destroyed dialog, so a late reply does nothing to it.
            if (clinicInfoEditDialogView)
            {
                clinicInfoEditDialogView.Hide();
            }
        }

        private void OnClose()
        {
            GlobalController.Instance.OnClickButton();
            // Closing drops the edits; the next OnEnable refills every field from the stored
            // record.
            clinicInfoEditDialogView.Hide();
        }
    }
}
