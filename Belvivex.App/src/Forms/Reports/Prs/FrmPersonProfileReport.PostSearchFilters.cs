using Belvivex.App.Forms.Common;
using Belvivex.Core;
using TaxCollectData.Library;

namespace Belvivex.App.Forms.Reports.Prs;

public partial class FrmPersonProfileReport : BaseForm
{
    /// <summary>Post-search filter: personpost rows of type 'R' for the given personinfoid.</summary>
    public const string PersonProfilePersonPostPostSearchWhereClause =
        "WHERE personpost.posttype = 'R' AND personpost.personinfoid = :<PERSON_INFO_ID>";

    /// <summary>Post-search filter: personpost rows of type 'R' for the given personinfoid.</summary>
    public const string PersonProfilePersonPost2PostSearchWhereClause =
        "WHERE personpost.posttype = 'R' AND personpost.personinfoid = :<PERSON_INFO_ID>";

    /// <summary>Post-search filter: personpost rows of type 'R' for the given personinfoid.</summary>
    public const string PersonProfilePersonPost3PostSearchWhereClause =
        "WHERE personpost.posttype = 'R' AND personpost.personinfoid = :<PERSON_INFO_ID>";
}
