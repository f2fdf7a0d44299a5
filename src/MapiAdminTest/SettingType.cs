namespace MapiAdminTest
{
    /// <summary>
    /// The names of the appSettings that SettingsManager reads, one value each.
    /// </summary>
    public enum SettingType
    {
        EnableCachedMode,
        ProfileName,
        UserPrincipalName,
        SetProfileDefault,
        RpcHttpsServerFqdn,
        InternalDomainFqdn,
        MailboxServerFqdn,
        RpcHttpsCertSubjName,
        OwaUrl,
        PlrVersion,
        CompanyName,
        KbLinkPrimaryEmail,
        KbLinkCachedMode,
        UserSamAccountName,
        DomainNetbiosName,
        DirectRpcEnabled
    }
}
