/*
 * Lets the user pick a person's city, county, gender, float account type and credit control type
 * from modal pickers. Each method disables its trigger button, awaits a selector, writes the
 * chosen id into a form field and the chosen name into a text box, then re-enables the button in a
 * finally block. Counties are filtered by selectedProvinceId and cities by selectedCountyId, so
 * the county must be chosen before the city. Gender and credit control choices come from enum
 * items mapped to small DTOs instead of database rows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Belvivex.App.Dtos;
using Belvivex.App.Forms.Common;
using Belvivex.App.Forms.Common.Selector;
using Belvivex.Core.Constants;
using Belvivex.Core.Data;
using Belvivex.Core.Data.Models;
using Belvivex.App.Services.acc;

namespace Belvivex.App.Forms.Prs
{
    public partial class FrmPerson : BaseForm
    {
        #region Methods

        private async Task LoadCities()
        {
            // Any id of zero or below means no county has been picked yet, so no picker opens.
            // selectedCountyId is set by LoadCountries.
            if (selectedCountyId <= 0)
            {
                CustomMessageBox.Show("شهرستان مورد نظر را انتخاب کنید", "خطا");
                return; // مهم: بقیه اجرا نشه تا اولین دیالوگ بسته شود
            }

            ((Control)search_btnLoadCities).Enabled = false;
            // The finally block re-enables the button even if the selector throws or the user
            // closes it without choosing.
            try
            {
                // The predicate keeps only active cities whose CountyId matches the current
                // county. Ids are passed to the selector as strings.
                var city = await SelectorService.ShowSelectorAsync<Cities>(
                    dbContext: dbContext,
                    title: "انتخاب شهر",
                    predicate: x => x.IsActive == true && x.CountyId == selectedCountyId,
                    textSelector: x => x.Name,
                    idSelector: x => x.Id.ToString()
                );

                // A null result means nothing was chosen, so the previous selectedCityId and text
                // stay as they were.
                if (city != null)
                {
                    selectedCityId = city.Id;
                    person_city.Text = city.Name;
                }
            }
            finally
            {
                // فعال کردن دکمه بعد از اتمام فرآیند انتخاب شهر 
                ((Control)search_btnLoadCities).Enabled = true;
            }
        }

        private async Task LoadCountries()
        {
            // Only a zero id is rejected here, whereas LoadCities also rejects negative ids.
            if (selectedProvinceId == 0)
            {
                CustomMessageBox.Show("استان مورد نظر را انتخاب کنید", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; // مهم: بقیه اجرا نشه تا اولین دیالوگ بسته شود
            }

            ((Control)search_btnLoadCounties).Enabled = false;
            try
            {
                // Choosing a county sets selectedCountyId, which is what LoadCities filters on.
                var county = await SelectorService.ShowSelectorAsync<Counties>(
                   dbContext: dbContext,
                   title: "انتخاب شهرستان",
                   predicate: x => x.IsActive == true && x.ProvinceId == selectedProvinceId,
                   textSelector: x => x.Name,
                   idSelector: x => x.Id.ToString()
                   );

                if (county != null)
                {
                    selectedCountyId = county.Id;
                    person_county.Text = county.Name;
                }
            }
            finally
            {
                // فعال کردن دکمه بعد از اتمام فرآیند انتخاب شهرستان
                ((Control)search_btnLoadCounties).Enabled = true;
            }
        }

        private async Task LoadGender()
        {
            ((Control)buton_select_gender).Enabled = false;
            try
            {
                // Enum items are turned into a list of GenderDto, with each item's NameFa as the
                // display text.
                var gender = await SelectorService.ShowSelectorAsync(
                            AppEnumHelper.GetEnumItems<AppEnums.Gender>()
                                .Select(x => new GenderDto { Id = x.Id, Name = x.NameFa })
                                .ToList(),
                            "جنسیت",
                            x => x.Name,
                            x => x.Id.ToString()
                        );
                if (gender is not null)
                {
                    // The gender id is kept in a form field for searching, apart from the person
                    // object.
                    selectedGenderId = gender.Id; // for serach
                    person_Gender.Text = gender.Name;
                }
            }
            finally
            {
                // فعال کردن دکمه بعد از اتمام فرآیند انتخاب جنسیت
                ((Control)buton_select_gender).Enabled = true;
            }
        }

        private async Task SelectFloatAccountType()
        {
            // If no person type account is set, the button is disabled before returning and focus
            // moves to person_personType. The finally block below does not run in that case, so
            // the button stays disabled.
            if (personTypeAccountId <= 0)
            {
                CustomMessageBox.Show(
                    "نوع شخص نمی تواند انتخاب گردد.",
                    "خطا",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                person_personType.Focus();
                ((Control)search_btnLoadFloatAccountTypes).Enabled = false;
                return;
            }
            ((Control)search_btnLoadFloatAccountTypes).Enabled = false;
            try
            {
                // The person type account id is passed as the parent code and formMode is null.
                // The call returns a tuple, and only its first item is used.
                var result = await new FloatAccountService(accountingContext).SelectAndGenerateCodeAsync(
                                              parentCode: personTypeAccountId.ToString(),
                                              title: "نوع شخص",
                                              formMode: null);

                var selected = result.Item1;
                if (selected != null)
                {
                    // The null-conditional assignment stores nothing when mobjPersons is null, yet
                    // the text box below is still updated.
                    mobjPersons?.FloatAccountTypeId = selected.Id;
                    person_floatAccountTypes.Text = selected.Name;
                }
            }
            finally
            {
                // فعال کردن دکمه بعد از اتمام فرآیند انتخاب شخصیت
                ((Control)search_btnLoadFloatAccountTypes).Enabled = true;
            }
        }

        private async Task LoadControlTypes()
        {
            ((Control)btnLoadControlType).Enabled = false;
            try
            {
                // Same pattern as LoadGender, built from the CreditControlType enum items.
                var item = await SelectorService.ShowSelectorAsync(
                    AppEnumHelper.GetEnumItems<AppEnums.CreditControlType>()
                        .Select(x => new CreditControlTypeDto { Id = x.Id, Name = x.NameFa })
                        .ToList(),
                    "کنترل اعتبارات",
                    x => x.Name,
                    x => x.Id.ToString()
                );

                if (item is not null)
                {
                    // The chosen id is only kept in a form field for searching and is not written
                    // to mobjPersons.
                    selectedCreditControlTypeId = item.Id; // for search
                    person_creditControlTypes.Text = item.Name;
                }
            }
            finally
            {
                ((Control)btnLoadControlType).Enabled = true;
            }
        }

        #endregion

    }
}
