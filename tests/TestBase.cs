/*
 * Gives every test class a fresh SQLite database, a fake request with an in-process session, and a
 * signed-in admin, all set up in the constructor before any test body runs. Form builds controller
 * forms from name/value pairs, and Posted makes a controller see a POST of a given form. Db opens
 * a second context so that checks see saved rows.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using System.Data.SQLite;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using DalviDor.SessionManagement;
using DATAMODEL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalviDor.Tests
{
    // Each test gets a new database made from schema.sql and a request with a session,
    // signed in as the seeded admin.
    public abstract class TestBase
    {
        protected db_dalviDorEntities db;

        /// <summary>
        /// Runs before each test. Tests share static state (the DataDirectory, HttpContext.Current
        /// and the session users), which is why parallel test runs are turned off for the assembly.
        /// </summary>
        protected TestBase()
        {
            // A GUID folder for each test keeps the databases apart, and the trailing separator
            // lets the file name be appended directly.
            string dir = Path.Combine(Path.GetTempPath(), "dalviDorTests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // Connection strings that use |DataDirectory| now resolve to this folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            using (SQLiteConnection c = new SQLiteConnection("Data Source=" + dir + "dalviDor.db"))
            {
                c.Open();
                SQLiteCommand cmd = c.CreateCommand();
                // The whole schema.sql from the test output folder runs as a single command text.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
                cmd.ExecuteNonQuery();
            }
            db = new db_dalviDorEntities();
            // This is read after the schema has run, so user 1 is the seeded row.
            USER admin = db.USERs.Find(1);
            // Mono's System.Web swaps in a web.config reader that fails outside a host: keep the app.config one.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            // The value must be read before the HttpContext is built and put back right after it.
            object appConfig = configSystem.GetValue(null);
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            configSystem.SetValue(null, appConfig);
            // An in-process session with a 20 minute timeout, so session reads and writes during a
            // test have a store.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("test",
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            SessionHelper.UserSession = SessionHelper.AdminSession = admin;
        }

        protected static FormCollection Form(params string[] pairs)
        {
            FormCollection form = new FormCollection();
            // Even positions are names and odd ones are values. An odd count throws at pairs[i +
            // 1], and a repeated name keeps both of its values.
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form.Add(pairs[i], pairs[i + 1]);
            }
            return form;
        }

        // The controller answers a browser's POST of these fields, with no anti-forgery token.
        protected static T Posted<T>(T c, NameValueCollection form) where T : Controller
        {
            // The route data is empty; only the request's method and form are replaced.
            c.ControllerContext = new ControllerContext(new PostContext(form), new RouteData(), c);
            return c;
        }

        /// <summary>
        /// Wraps the current context and changes only what Request returns.
        /// </summary>
        class PostContext : HttpContextWrapper
        {
            readonly HttpRequestBase request;

            public PostContext(NameValueCollection form) : base(HttpContext.Current)
            {
                request = new PostRequest(form);
            }

            public override HttpRequestBase Request { get { return request; } }
        }

        class PostRequest : HttpRequestWrapper
        {
            readonly NameValueCollection form;

            /// <summary>
            /// Every member not overridden below still reads the real current request.
            /// </summary>
            public PostRequest(NameValueCollection form) : base(HttpContext.Current.Request)
            {
                this.form = form;
            }

            public override string HttpMethod { get { return "POST"; } }

            public override NameValueCollection Form { get { return form; } }
        }

        // A fresh context, so a check reads what the code under test saved.
        protected db_dalviDorEntities Db()
        {
            return new db_dalviDorEntities();
        }
    }
}
