<%@ Application Codebehind="Global.asax.cs" Inherits="MinoLor.Fss.Web.Api.WebApiApplication" Language="C#" %>
