-- SP_RPT_PersonList, which the person list's PDF button runs (FrmPersonList): the active persons as the list shows them
-- (PersonViewService), under the list's filters as PersonListService reads them: the search text in code, name, national code,
-- mobile or phone; @LocID a province (0 for any); unless @All, those in a person category (@IsOfficeFilter 1) or in none (0)
-- (left out, as SqlClient leaves out a null, for any);
-- @PersonID the ids given (comma-separated; empty for all); at most @TotalRowCount rows (0 for all). The other parameters change nothing.
CREATE PROCEDURE dbo.SP_RPT_PersonList
    @TotalRowCount INT,
    @PersonSearchText NVARCHAR(MAX),
    @LocID BIGINT,
    @All BIT,
    @IsOfficeFilter BIT = NULL,
    @PersonTitle NVARCHAR(MAX) = NULL,
    @StartDate INT = NULL,
    @EndDate INT = NULL,
    @WagesPackageID BIGINT = NULL,
    @Days INT = NULL,
    @PersonID NVARCHAR(MAX) = NULL,
    @IsSubset BIT = NULL,
    @IsFtrProfile BIT = NULL
AS
SELECT TOP (CASE WHEN @TotalRowCount > 0 THEN @TotalRowCount ELSE 2147483647 END)
    P.ID AS ID,
    P.Code AS PrsNo,
    P.Name AS PrsName,
    CASE WHEN LTRIM(RTRIM(ISNULL(P.MobileNumber, N''))) = N'' THEN P.PhoneNumber ELSE P.MobileNumber END AS PrsPhone,
    C.Name AS JObDescText,
    T.Name AS RelText,
    P.CustomField1 AS CustomField1,
    P.CustomField2 AS CustomField2,
    P.CustomField3 AS CustomField3
FROM prs.Persons P
INNER JOIN acc.FloatAccountTypes T ON T.ID = P.FloatAccountTypeId
LEFT JOIN prs.PersonCategories C ON C.ID = P.PersonCategoryId
WHERE P.IsActive = 1
    AND (ISNULL(@PersonSearchText, N'') = N'' OR CHARINDEX(@PersonSearchText, P.Code) > 0 OR CHARINDEX(@PersonSearchText, P.Name) > 0
        OR CHARINDEX(@PersonSearchText, P.NationalCode) > 0 OR CHARINDEX(@PersonSearchText, P.MobileNumber) > 0 OR CHARINDEX(@PersonSearchText, P.PhoneNumber) > 0)
    AND (@LocID <= 0 OR P.ProvinceId = @LocID)
    AND (@All = 1 OR @IsOfficeFilter IS NULL OR (@IsOfficeFilter = 1 AND P.PersonCategoryId IS NOT NULL) OR (@IsOfficeFilter = 0 AND P.PersonCategoryId IS NULL))
    AND (ISNULL(@PersonID, N'') = N'' OR P.ID IN (SELECT CAST(value AS BIGINT) FROM STRING_SPLIT(@PersonID, N',')))
ORDER BY P.ID DESC;
