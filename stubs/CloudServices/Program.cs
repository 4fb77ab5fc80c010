// Stand-in for the cloud services the SyncTool's actions call (Azure AD, Azure Resource Manager, Power BI, Danløn, OneDrive,
// SharePoint, the Anthropic Messages API); see CloudServicesApp.
Qualara.Stubs.CloudServices.CloudServicesApp.Build(args).Run();
