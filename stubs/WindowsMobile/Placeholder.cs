namespace Microsoft.WindowsMobile { }
