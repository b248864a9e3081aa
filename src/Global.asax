<%@ Application Codebehind="Global.asax.cs" Inherits="dalviDor.MvcApplication" Language="C#" %>
