using System;
using System.Collections.Generic;

namespace Belvivex.Core.Data.Models;

public partial class AccessUser
{
    public string Email { get; set; } = null!;

    public long Uid { get; set; }

    public long UserTypeId { get; set; }

    /// <summary>
    /// This flag and the other nullable flags below can hold null, which is neither true nor false.
    /// Checks on them must handle null explicitly.
    /// </summary>
    public bool? IsLockedUser { get; set; }

    public bool? IsLive { get; set; }

    public DateTime? LastSignedInDate { get; set; }

    public bool? AllowInToMobile { get; set; }

    public bool? AllowInToWindows { get; set; }

    public bool? AllowInToWeb { get; set; }

    public string? CompanyCode { get; set; }

    public int? FtFstatus { get; set; }

    public string? FtFname { get; set; }

    public string? FtFcomment { get; set; }

    public string? RoleId { get; set; }

    public string? UserId { get; set; }

    public string? UserName { get; set; }

    public string? NormalizedUserName { get; set; }

    public string? NormalizedEmail { get; set; }

    public bool EmailConfirmed { get; set; }

    public string? PasswordHash { get; set; }

    public string? SecurityStamp { get; set; }

    public string? ConcurrencyStamp { get; set; }

    public string? PhoneNumber { get; set; }

    public bool PhoneNumberConfirmed { get; set; }

    public bool TwoFactorEnabled { get; set; }

    /// <summary>
    /// This holds an offset, so a lockout end compares correctly in any server time zone. Null
    /// means no lockout end is set.
    /// </summary>
    public DateTimeOffset? LockoutEnd { get; set; }

    public bool LockoutEnabled { get; set; }

    public int AccessFailedCount { get; set; }

    public string? NickName { get; set; }

    public string? PhotoUrl { get; set; }

    public bool IsActive { get; set; }

    public bool IsRegistered { get; set; }

    public DateTime RegistrationDateTime { get; set; }

    public DateTime? InsertServerDateTime { get; set; }

    public string? CustomUserId { get; set; }

    public Guid UniqueId { get; set; }

    public int UpdateVersion { get; set; }

    public DateTimeOffset? LastMessageSent { get; set; }

    public string? IpaddressLogin { get; set; }

    public long? CompanyId { get; set; }

    public long? InsertedByUserId { get; set; }

    public string? DataBaseIdentifier { get; set; }

    public string? NameId { get; set; }

    public bool IsConnected { get; set; }

    public long? LocationId { get; set; }

    public DateTime? LastSeen { get; set; }

    public virtual AspNetRoles? Role { get; set; }

    /// <summary>
    /// Every collection starts as an empty list rather than null. EF Core adds related rows when
    /// they are loaded.
    /// </summary>
    public virtual ICollection<AspNetUserRoles> AspNetUserRoles { get; set; } = new List<AspNetUserRoles>();

    public virtual ICollection<DashboardChartType> DashboardChartType { get; set; } = new List<DashboardChartType>();

    public virtual ICollection<Diaries> Diaries { get; set; } = new List<Diaries>();

    /// <summary>
    /// The From and To collections hold the same entity type through two separate foreign keys. One
    /// row can appear in both collections of the same user.
    /// </summary>
    public virtual ICollection<DiscussionForumTp> DiscussionForumTpFromUidNavigation { get; set; } = new List<DiscussionForumTp>();

    public virtual ICollection<DiscussionForumTp> DiscussionForumTpToUidNavigation { get; set; } = new List<DiscussionForumTp>();

    public virtual ICollection<ForeCastColumn> ForeCastColumnInsertedByUser { get; set; } = new List<ForeCastColumn>();

    public virtual ICollection<ForeCastColumn> ForeCastColumnUpdatedByUser { get; set; } = new List<ForeCastColumn>();

    public virtual ICollection<ForeCastRow> ForeCastRowInsertedByUser { get; set; } = new List<ForeCastRow>();

    public virtual ICollection<ForeCastRow> ForeCastRowUpdatedByUser { get; set; } = new List<ForeCastRow>();

    public virtual ICollection<ForeCast> ForeCastUpdatedByUser { get; set; } = new List<ForeCast>();

    /// <summary>
    /// Notes link to users with ClientSetNull, so deleting a user does not cascade to notes in the
    /// database.
    /// </summary>
    public virtual ICollection<GeneralNotes> GeneralNotes { get; set; } = new List<GeneralNotes>();

    public virtual ICollection<HourlyNotes> HourlyNotes { get; set; } = new List<HourlyNotes>();

    /// <summary>
    /// This pairs with FormsCustomFields.InsertedByNavigation through
    /// FK_FormsCustomFields_AccessUser.
    /// </summary>
    public virtual ICollection<FormsCustomFields> FormsCustomFieldsInsertedByNavigation { get; set; } = new List<FormsCustomFields>();

    /// <summary>
    /// This pairs with UpdatedByNavigation through FK_FormsCustomFields_AccessUser1. Rows with no
    /// UpdatedByUserId never appear here.
    /// </summary>
    public virtual ICollection<FormsCustomFields> FormsCustomFieldsUpdatedByNavigation { get; set; } = new List<FormsCustomFields>();

    public virtual ICollection<ImportedSageAccountCustomers> ImportedSageAccountCustomersInsertedByUser { get; set; } = new List<ImportedSageAccountCustomers>();

    public virtual ICollection<ImportedSageAccountCustomers> ImportedSageAccountCustomersUpdatedByUser { get; set; } = new List<ImportedSageAccountCustomers>();

    public virtual ICollection<ImportedSageCustomer> ImportedSageCustomerInsertedByUser { get; set; } = new List<ImportedSageCustomer>();

    public virtual ICollection<ImportedSageCustomer> ImportedSageCustomerUpdatedByUser { get; set; } = new List<ImportedSageCustomer>();

    public virtual ICollection<Invoices> Invoices { get; set; } = new List<Invoices>();

    public virtual ICollection<LocalLoging> LocalLoging { get; set; } = new List<LocalLoging>();

    public virtual ICollection<MasterChartAcsDetailedXref> MasterChartAcsDetailedXref { get; set; } = new List<MasterChartAcsDetailedXref>();

    public virtual ICollection<MessageAppAttachment> MessageAppAttachment { get; set; } = new List<MessageAppAttachment>();

    public virtual ICollection<MessageAppFavorites> MessageAppFavoritesAddedByNavigation { get; set; } = new List<MessageAppFavorites>();

    public virtual ICollection<MessageAppFavorites> MessageAppFavoritesUserNavigation { get; set; } = new List<MessageAppFavorites>();

    public virtual ICollection<MessageApp> MessageAppFromUidOptionalNavigation { get; set; } = new List<MessageApp>();

    public virtual ICollection<MessageAppMsgToUser> MessageAppMsgToUser { get; set; } = new List<MessageAppMsgToUser>();

    public virtual ICollection<MessageApp> MessageAppToUidOptionalNavigation { get; set; } = new List<MessageApp>();

    public virtual ICollection<MessageGroupUser> MessageGroupUser { get; set; } = new List<MessageGroupUser>();

    public virtual ICollection<MessageGroup> MessageGroup { get; set; } = new List<MessageGroup>();

    /// <summary>
    /// These six UpdateImportLogs collections are separate relationships. A row appears in each one
    /// whose foreign key matches this user.
    /// </summary>
    public virtual ICollection<UpdateImportLogs> UpdateCustomerInsertedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UpdateImportLogs> UpdateCustomerUpdatedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UpdateImportLogs> UpdateImportLogsInsertedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UpdateImportLogs> UpdateImportLogsUpdatedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UpdateImportLogs> UpdateProductInsertedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UpdateImportLogs> UpdateProductUpdatedBy { get; set; } = new List<UpdateImportLogs>();

    public virtual ICollection<UserSocialLinks> UserSocialLinks { get; set; } = new List<UserSocialLinks>();

    public virtual ICollection<UserUserType> UserUserType { get; set; } = new List<UserUserType>();
}
