/*
 * Serves the home page, guarded by UserSessionExpireFilter on both the class and Index.
 */
using BusinessEntities;
using DATAMODEL;
using TelnoMex.ActionFilter;
using System;

using System.Web;
using System.Web.Mvc;

namespace dalviDor.Controllers
{
    [UserSessionExpireFilter]
    public class HomeController : Controller
    {
      
        [UserSessionExpireFilter]
        public ActionResult Index()
        {
            return View();
        }
        
    }
}
