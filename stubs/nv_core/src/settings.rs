// Account settings: profile, password, email verification, connected apps, push devices, the
// data export, deleting the account, feedback and client error reports.

use crate::account::{hash_password, new_salt, SignedIn};
use crate::ffi::{arg_opt_str, arg_str, ret, CoreError, RustBuffer};
use crate::inbox::{NotificationSettings, QuietHours};
use crate::json::{string as json, Json};
use crate::store::{lock, now, Core, Service};
use crate::workspace::Member;
use std::collections::BTreeMap;

/// ConnectedApp = { client_id, name, client_uri, scopes, connected_at, last_used_at }
#[derive(Default, Clone)]
pub struct ConnectedApp {
    pub client_id: String,
    pub name: String,
    pub client_uri: Option<String>,
    pub scopes: Vec<String>,
    pub connected_at: String,
    pub last_used_at: Option<String>,
}
persist!(ConnectedApp { client_id, name, client_uri, scopes, connected_at, last_used_at });

/// One account's settings.
#[derive(Clone)]
pub struct Prefs {
    pub notifications: NotificationSettings,
    pub quiet: Vec<QuietHours>,
    /// The calendar feed's secret, when the feed is on.
    pub calendar: Option<String>,
    pub apps: Vec<ConnectedApp>,
    /// (device token, platform)
    pub push: Vec<(String, String)>,
}
persist!(Prefs { notifications, quiet, calendar, apps, push });

impl Default for Prefs {
    fn default() -> Self {
        let notifications = NotificationSettings {
            time_zone: "UTC".into(),
            email_enabled: true,
            default_reminder_time: "09:00".into(),
            digest_enabled: false,
            digest_time: "08:00".into(),
        };
        Prefs { notifications, quiet: Vec::new(), calendar: None, apps: Vec::new(), push: Vec::new() }
    }
}

/// Feedback and client error reports as the service keeps them.
#[derive(Default, Clone)]
pub struct Report {
    pub kind: String,
    pub user: Option<String>,
    pub message: String,
    pub detail: Vec<(String, String)>,
    pub at: String,
}
persist!(Report { kind, user, message, detail, at });

#[derive(Default, Clone)]
pub struct Settings {
    pub users: BTreeMap<String, Prefs>,
    pub reports: Vec<Report>,
}
persist!(Settings { users, reports });

/// DataExportFile = { bytes, filename }
#[derive(Default)]
pub struct DataExportFile {
    pub bytes: Vec<u8>,
    pub filename: String,
}
impl crate::store::Persist for DataExportFile {
    fn save(&self, w: &mut crate::ffi::Writer) {
        w.bytes(&self.bytes).str(&self.filename);
    }
    fn load(r: &mut crate::ffi::Reader) -> Self {
        DataExportFile { bytes: r.bytes(), filename: r.string() }
    }
}

/// DeletionWorkspace = { id, name }; TransferredWorkspace = { id, name, new_owner_name }
#[derive(Default)]
pub struct AccountDeletionPreview {
    pub deleted_workspaces: Vec<(String, String)>,
    pub transferred_workspaces: Vec<(String, String, String)>,
    pub left_workspaces: Vec<(String, String)>,
    pub shared_ownership: Vec<(String, String)>,
    pub private_notebooks: u32,
}
persist!(AccountDeletionPreview { deleted_workspaces, transferred_workspaces, left_workspaces, shared_ownership, private_notebooks });

fn wrong_password() -> CoreError {
    CoreError::server(400, "That is not your current password", "wrong_password")
}

/// "#RRGGBB"
pub fn check_color(c: &str) -> Result<(), CoreError> {
    let ok = c.len() == 7 && c.starts_with('#') && c[1..].bytes().all(|b| b.is_ascii_hexdigit());
    if ok { Ok(()) } else { Err(CoreError::invalid(&format!("{c:?} is not a colour like #4FC3F7"))) }
}

impl Service {
    pub fn prefs(&mut self, user: &str) -> &mut Prefs {
        self.settings.users.entry(user.into()).or_default()
    }

    fn check_password(&self, user: &str, password: &str) -> Result<(), CoreError> {
        let a = self.account(user).ok_or(CoreError::SignedOut)?;
        if a.password_hash != hash_password(&a.salt, password) {
            return Err(wrong_password());
        }
        Ok(())
    }

    /// What deleting `user` does to each workspace they are in.
    fn deletion_preview(&self, user: &str) -> AccountDeletionPreview {
        let mut p = AccountDeletionPreview::default();
        for w in self.notes.mine(user) {
            let pair = (w.id.clone(), w.name.clone());
            match (w.members.iter().find(|m| m.user == user).map(|m| m.role.as_str()), successor(&w.members, user)) {
                (Some("owner"), None) => p.deleted_workspaces.push(pair),
                (Some("owner"), Some(next)) => {
                    let name = self.account(&next.user).map(|a| a.user.name.clone()).unwrap_or_default();
                    p.transferred_workspaces.push((pair.0, pair.1, name));
                }
                _ => p.left_workspaces.push(pair),
            }
        }
        let gone: Vec<&String> = p.deleted_workspaces.iter().map(|w| &w.0).collect();
        let private = self.notes.notebooks.iter().filter(|n| n.created_by == user && n.visibility == "private" && !gone.contains(&&n.workspace_id));
        p.private_notebooks = private.count() as u32;
        p
    }
}

/// Who owns a workspace after `user` leaves it: the first admin, else the first other member.
fn successor<'a>(members: &'a [Member], user: &str) -> Option<&'a Member> {
    let others = || members.iter().filter(|m| m.user != user && m.role != "viewer");
    others().find(|m| m.role == "admin").or_else(|| others().next())
}

export!(fn uniffi_nv_core_fn_method_core_profile(core: &Core) -> RustBuffer {
    core.online()?;
    Ok(ret(&core.current_user()?))
});

export!(fn uniffi_nv_core_fn_method_core_update_profile(core: &Core, name: RustBuffer, color: RustBuffer) -> RustBuffer {
    let (me, name, color) = (core.online()?, arg_opt_str(name), arg_opt_str(color));
    if name.as_deref().is_some_and(|n| n.trim().is_empty()) {
        return Err(CoreError::invalid("Your name can't be empty"));
    }
    if let Some(c) = &color {
        check_color(c)?;
    }
    core.with_service(|s| {
        let u = &mut s.account_mut(&me).ok_or(CoreError::SignedOut)?.user;
        name.map(|n| u.name = n.trim().into());
        color.map(|c| u.color = c);
        Ok(ret(&u.clone()))
    })
});

// Checks the current password, sets the new one and signs out every other session.
export!(fn uniffi_nv_core_fn_method_core_change_password(core: &Core, current_password: RustBuffer, new_password: RustBuffer) -> RustBuffer {
    let (me, current, new) = (core.online()?, arg_str(current_password), arg_str(new_password));
    if new.is_empty() {
        return Err(CoreError::invalid("Choose a new password"));
    }
    let signed = core.with_service(|s| {
        s.check_password(&me, &current)?;
        let a = s.account_mut(&me).unwrap();
        a.salt = new_salt();
        a.password_hash = hash_password(&a.salt, &new);
        let user = a.user.clone();
        s.tokens.retain(|_, id| *id != me);
        let token = s.issue_token(&me);
        s.notify(&me, "security", "Your password was changed", "If this wasn't you, reset your password.", None, Some(me.clone()));
        Ok(SignedIn { user, refresh_token: token })
    })?;
    if let Some(sess) = lock(&core.session).as_mut() {
        sess.token = signed.refresh_token.clone();
    }
    Ok(ret(&signed))
});

// No mail leaves this stand-in: the address counts as verified at once (true: check it again).
export!(fn uniffi_nv_core_fn_method_core_resend_verification(core: &Core) -> i8 {
    let me = core.online()?;
    core.with_service(|s| s.account_mut(&me).map(|a| a.user.email_verified = true));
    Ok(1)
});

export!(fn uniffi_nv_core_fn_method_core_connected_apps(core: &Core) -> RustBuffer {
    let me = core.online()?;
    Ok(ret(&core.with_service(|s| s.prefs(&me).apps.clone())))
});

export!(fn uniffi_nv_core_fn_method_core_disconnect_app(core: &Core, client_id: RustBuffer) -> () {
    let (me, id) = (core.online()?, arg_str(client_id));
    core.with_service(|s| {
        let apps = &mut s.prefs(&me).apps;
        let before = apps.len();
        apps.retain(|a| a.client_id != id);
        if apps.len() == before {
            return Err(CoreError::not_found("Connected app"));
        }
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_register_push_device(core: &Core, token: RustBuffer, platform: RustBuffer) -> () {
    let (me, token, platform) = (core.online()?, arg_str(token), arg_str(platform));
    if token.trim().is_empty() {
        return Err(CoreError::invalid("No device token"));
    }
    core.with_service(|s| {
        let push = &mut s.prefs(&me).push;
        push.retain(|d| d.0 != token);
        push.push((token, platform));
    });
    Ok(())
});

export!(fn uniffi_nv_core_fn_method_core_unregister_push_device(core: &Core, token: RustBuffer) -> () {
    let (me, token) = (core.online()?, arg_str(token));
    core.with_service(|s| {
        let push = &mut s.prefs(&me).push;
        let before = push.len();
        push.retain(|d| d.0 != token);
        if push.len() == before {
            return Err(CoreError::not_found("Push device"));
        }
        Ok(())
    })
});

// Everything the account sees, as a zip: data.json (the profile, the workspaces with their pages,
// the account's tasks and comments, its notification settings), each page as Markdown and the
// files the account uploaded.
export!(fn uniffi_nv_core_fn_method_core_export_my_data(core: &Core) -> RustBuffer {
    let me = core.online()?;
    let files = core.with_service(|s| {
        let p = s.prefs(&me).clone();
        let u = &s.account(&me).unwrap().user;
        let mut out = format!("{{\"user\":{{\"id\":{},\"email\":{},\"name\":{}}},\"workspaces\":[", json(&u.id), json(&u.email), json(&u.name));
        let n = &s.notes;
        let wss: Vec<String> = n.mine(&me).map(|w| {
            let tree = n.tree(&w.id, &me);
            let nbs: Vec<String> = tree.notebooks.iter().map(|x| format!("{{\"id\":{},\"name\":{}}}", json(&x.id), json(&x.name))).collect();
            let secs: Vec<String> = (tree.sections.iter())
                .map(|x| format!("{{\"id\":{},\"notebook\":{},\"name\":{}}}", json(&x.id), json(&x.notebook_id), json(&x.name)))
                .collect();
            let pages: Vec<String> = (tree.pages.iter())
                .map(|x| format!("{{\"id\":{},\"section\":{},\"title\":{},\"text\":{}}}", json(&x.id), json(&x.section_id), json(&x.title), json(&crate::pages::page_text(s, &x.id, &me))))
                .collect();
            format!(
                "{{\"id\":{},\"name\":{},\"notebooks\":[{}],\"sections\":[{}],\"pages\":[{}]}}",
                json(&w.id),
                json(&w.name),
                nbs.join(","),
                secs.join(","),
                pages.join(",")
            )
        }).collect();
        out.push_str(&wss.join(","));
        let opt = |v: &Option<String>| v.as_deref().map_or(Json::Null, Json::s);
        let tasks = (s.tasks.tasks.iter().filter(|t| !t.deleted && (t.created_by == me || t.assignee_id.as_deref() == Some(&me))))
            .map(|t| {
                let (id, ws, title, text) = (Json::s(&t.id), Json::s(&t.workspace_id), Json::s(&t.title), Json::s(&t.description));
                Json::obj(vec![("id", id), ("workspace", ws), ("title", title), ("description", text), ("done", Json::Bool(t.done)), ("due", opt(&t.due_date)), ("page", opt(&t.page_id))])
            });
        let comments = (s.page_extras.threads.iter())
            .flat_map(|t| t.comments.iter().filter(|c| c.author_id == me).map(move |c| (t, c)))
            .map(|(t, c)| Json::obj(vec![("id", Json::s(&c.id)), ("page", Json::s(&t.page_id)), ("body", Json::s(&c.body)), ("created_at", Json::s(&c.created_at))]));
        let ns = &p.notifications;
        let quiet = p.quiet.iter().map(|q| Json::obj(vec![("workspace", Json::s(&q.workspace_id)), ("start", Json::s(&q.start)), ("end", Json::s(&q.end))]));
        let settings = Json::obj(vec![
            ("time_zone", Json::s(&ns.time_zone)),
            ("email_enabled", Json::Bool(ns.email_enabled)),
            ("default_reminder_time", Json::s(&ns.default_reminder_time)),
            ("digest_enabled", Json::Bool(ns.digest_enabled)),
            ("digest_time", Json::s(&ns.digest_time)),
            ("quiet_hours", Json::Arr(quiet.collect())),
        ]);
        out.push_str(&format!("],\"tasks\":{},\"comments\":{},\"settings\":{}}}", Json::Arr(tasks.collect()).dump(), Json::Arr(comments.collect()).dump(), settings.dump()));
        let mut files = vec![("data.json".to_string(), out.into_bytes())];
        let titles: BTreeMap<String, (String, bool)> = s.tasks.tasks.iter().map(|t| (t.id.clone(), (t.title.clone(), t.done))).collect();
        for w in n.mine(&me) {
            for x in n.tree(&w.id, &me).pages.iter().filter(|x| crate::livepage::readable(s, &x.id, &me)) {
                let doc = crate::pages::page_content(s, &x.id).map(|c| c.doc.clone()).unwrap_or_default();
                files.push((format!("pages/{}.md", x.id), crate::livepage::doc_markdown(&doc, &x.title, &titles).into_bytes()));
            }
        }
        for f in s.page_extras.files.iter().filter(|f| s.page_extras.uploaders.get(&f.id) == Some(&me)) {
            files.push((format!("files/{}/{}", f.id, f.name), f.data.clone()));
        }
        files
    });
    Ok(ret(&DataExportFile { bytes: crate::store::zip(&files), filename: format!("jalrivio-export-{}.zip", &now()[..10]) }))
});

export!(fn uniffi_nv_core_fn_method_core_account_deletion_preview(core: &Core) -> RustBuffer {
    let me = core.online()?;
    Ok(ret(&core.with_service(|s| s.deletion_preview(&me))))
});

// Deletes the account (password checked): its lone workspaces go, owned ones pass to the next
// admin or member, its private notebooks elsewhere go.
export!(fn uniffi_nv_core_fn_method_core_delete_account(core: &Core, password: RustBuffer) -> () {
    let (me, password) = (core.online()?, arg_str(password));
    core.with_service(|s| {
        s.check_password(&me, &password)?;
        let p = s.deletion_preview(&me);
        p.deleted_workspaces.iter().for_each(|(ws, _)| s.notes.drop_workspace(ws));
        for w in s.notes.workspaces.iter_mut() {
            let was_owner = w.members.iter().any(|m| m.user == me && m.role == "owner");
            let next = successor(&w.members, &me).map(|m| m.user.clone());
            w.members.retain(|m| m.user != me);
            if let (true, Some(next)) = (was_owner, next) {
                w.members.iter_mut().filter(|m| m.user == next).for_each(|m| m.role = "owner".into());
            }
        }
        let private: Vec<String> = s.notes.notebooks.iter().filter(|n| n.created_by == me && n.visibility == "private").map(|n| n.id.clone()).collect();
        private.iter().for_each(|n| s.notes.remove_notebook(n));
        crate::pages::drop_removed_pages(s);
        s.notes.defaults.remove(&me);
        s.inbox.notices.retain(|n| n.user != me);
        s.settings.users.remove(&me);
        s.tokens.retain(|_, id| *id != me);
        s.accounts.retain(|a| a.user.id != me);
        Ok(())
    })?;
    lock(&core.session).take();
    Ok(())
});

// FeedbackResult = { sent }
export!(fn uniffi_nv_core_fn_method_core_send_feedback(core: &Core, message: RustBuffer, page: RustBuffer, client_version: RustBuffer, platform: RustBuffer) -> RustBuffer {
    let (me, message, page) = (core.online()?, arg_str(message), arg_opt_str(page));
    if message.trim().is_empty() {
        return Err(CoreError::invalid("Write something first"));
    }
    let detail = vec![("page".into(), page.unwrap_or_default()), ("version".into(), arg_str(client_version)), ("platform".into(), arg_str(platform))];
    core.with_service(|s| s.settings.reports.push(Report { kind: "feedback".into(), user: Some(me), message: message.trim().into(), detail, at: now() }));
    Ok(ret(&true))
});

export!(fn uniffi_nv_core_fn_method_core_report_client_error(core: &Core, kind: RustBuffer, message: RustBuffer, stack: RustBuffer, source: RustBuffer, version: RustBuffer, user_agent: RustBuffer) -> () {
    let (kind, message) = (arg_str(kind), arg_str(message));
    let fields = [("stack", stack), ("source", source), ("version", version), ("user_agent", user_agent)];
    let detail = fields.into_iter().filter_map(|(k, v)| arg_opt_str(v).map(|v| (k.to_string(), v))).collect();
    let user = core.me().ok();
    core.with_service(|s| s.settings.reports.push(Report { kind: format!("error:{kind}"), user, message, detail, at: now() }));
    Ok(())
});
