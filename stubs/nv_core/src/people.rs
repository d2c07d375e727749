// People: a workspace's members as the people pages show them, invites (to a workspace or to one
// shared page), role changes and member removal. Members and roles are the workspaces module's
// (`Service::notes`); this module changes them there.

use crate::account::User;
use crate::ffi::{arg_opt_str, arg_str, ret, CoreError, RustBuffer};
use crate::store::{iso, now, now_ms, random_u64, Core, Service};
use crate::workspace::Member;

pub const ROLES: [&str; 4] = ["owner", "admin", "member", "viewer"];
const INVITE_DAYS: i64 = 14;

/// A pending invite to a workspace, or (with `page_id`) to one shared page.
#[derive(Default, Clone)]
pub struct Invite {
    pub token: String,
    pub workspace_id: String,
    pub email: String,
    pub role: String,
    pub invited_by: String,
    pub created_at: String,
    pub expires_at: String,
    pub page_id: Option<String>,
    pub can_edit: bool,
}
persist!(Invite { token, workspace_id, email, role, invited_by, created_at, expires_at, page_id, can_edit });

#[derive(Default)]
pub struct People {
    pub invites: Vec<Invite>,
}
persist!(People { invites });

/// WorkspaceMember = { id, name, email, color, role }
#[derive(Default, Clone)]
pub struct WorkspaceMember {
    pub id: String,
    pub name: String,
    pub email: String,
    pub color: String,
    pub role: String,
}
persist!(WorkspaceMember { id, name, email, color, role });

/// PendingInvite = { email, role, invited_by?, created_at?, expires_at? }
#[derive(Default)]
struct PendingInvite {
    email: String,
    role: String,
    invited_by: Option<String>,
    created_at: Option<String>,
    expires_at: Option<String>,
}
persist!(PendingInvite { email, role, invited_by, created_at, expires_at });

#[derive(Default)]
struct WorkspacePeople {
    members: Vec<WorkspaceMember>,
    invites: Vec<PendingInvite>,
}
persist!(WorkspacePeople { members, invites });

/// InviteResult = { status, emailed, invite_url? }
#[derive(Default)]
pub struct InviteResult {
    pub status: String,
    pub emailed: bool,
    pub invite_url: Option<String>,
}
persist!(InviteResult { status, emailed, invite_url });

#[derive(Default)]
struct InvitedPage {
    id: String,
    title: String,
    can_edit: bool,
}
persist!(InvitedPage { id, title, can_edit });

#[derive(Default)]
struct InviteInfo {
    workspace_id: String,
    workspace_name: String,
    invited_by_name: String,
    email: String,
    role: String,
    expired: bool,
    page: Option<InvitedPage>,
}
persist!(InviteInfo { workspace_id, workspace_name, invited_by_name, email, role, expired, page });

#[derive(Default)]
struct AcceptedInvite {
    workspace_id: String,
    page_id: Option<String>,
}
persist!(AcceptedInvite { workspace_id, page_id });

pub fn new_token(prefix: &str) -> String {
    format!("{prefix}_{:016x}{:016x}", random_u64(), random_u64())
}

pub fn invite_url(core: &Core, token: &str) -> String {
    core.url(&format!("/invite/{token}"))
}

pub fn valid_email(email: &str) -> bool {
    let e = email.trim();
    matches!(e.split_once('@'), Some((a, b)) if !a.is_empty() && b.contains('.') && !b.starts_with('.') && !e.contains(' '))
}

impl Service {
    pub fn user_of(&self, account: &str) -> User {
        self.account(account).map(|a| a.user.clone()).unwrap_or_else(|| User { id: account.into(), ..Default::default() })
    }

    /// The members of `ws` as the people pages show them, owners first.
    pub fn members_of(&self, ws: &str) -> Vec<WorkspaceMember> {
        let members = self.notes.workspace(ws).map(|w| w.members.as_slice()).unwrap_or_default();
        let mut v: Vec<WorkspaceMember> = (members.iter())
            .map(|m| {
                let u = self.user_of(&m.user);
                WorkspaceMember { id: u.id, name: u.name, email: u.email, color: u.color, role: m.role.clone() }
            })
            .collect();
        v.sort_by_key(|m| (ROLES.iter().position(|r| *r == m.role), m.name.to_lowercase()));
        v
    }

    /// A fresh invite (replacing a pending one for the same email and target).
    pub fn add_invite(&mut self, ws: &str, email: &str, role: &str, by: &str, page: Option<(&str, bool)>) -> Invite {
        let email = email.trim().to_lowercase();
        let page_id = page.map(|p| p.0.to_string());
        self.people.invites.retain(|i| !(i.workspace_id == ws && i.email == email && i.page_id == page_id));
        let inv = Invite {
            token: new_token("inv"),
            workspace_id: ws.into(),
            email,
            role: role.into(),
            invited_by: by.into(),
            created_at: now(),
            expires_at: iso(now_ms() + INVITE_DAYS * 86_400_000),
            can_edit: page.is_some_and(|p| p.1),
            page_id,
        };
        self.people.invites.push(inv.clone());
        inv
    }
}

fn check_role(role: &str) -> Result<(), CoreError> {
    match ROLES.contains(&role) {
        true => Ok(()),
        false => Err(CoreError::invalid(&format!("Unknown role \"{role}\""))),
    }
}

fn workspace_people(core: &Core, ws: String) -> Result<WorkspacePeople, CoreError> {
    let me = core.user()?;
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        let invites = (s.people.invites.iter().filter(|i| i.workspace_id == ws && i.page_id.is_none()))
            .map(|i| PendingInvite {
                email: i.email.clone(),
                role: i.role.clone(),
                invited_by: Some(s.user_of(&i.invited_by).name),
                created_at: Some(i.created_at.clone()),
                expires_at: Some(i.expires_at.clone()),
            })
            .collect();
        Ok(WorkspacePeople { members: s.members_of(&ws), invites })
    })
}

fn invite_member(core: &Core, ws: String, email: String, role: Option<String>) -> Result<InviteResult, CoreError> {
    let me = core.user()?;
    let role = role.filter(|r| !r.is_empty()).unwrap_or_else(|| "member".into());
    check_role(&role)?;
    if !valid_email(&email) {
        return Err(CoreError::invalid("Enter a valid email address"));
    }
    core.with_service(|s| {
        let mine = s.notes.admin(&ws, &me)?;
        if role == "owner" && mine != "owner" {
            return Err(CoreError::forbidden("Only an owner can invite an owner"));
        }
        let already = s.account_by_email(&email).map(|a| a.user.id.clone()).filter(|id| s.notes.role(&ws, id).is_some());
        if already.is_some() {
            return Err(CoreError::server(409, &format!("{} is already a member", email.trim()), "already_member"));
        }
        let inv = s.add_invite(&ws, &email, &role, &me, None);
        if let Some(a) = s.account_by_email(&email).map(|a| a.user.id.clone()) {
            let what = format!("invited you to {}", s.notes.workspace_name(&ws));
            if let Some(n) = s.tell(&a, &me, "invite", &what, "", &ws) {
                n.link = Some(invite_url(core, &inv.token));
            }
        }
        Ok(InviteResult { status: "invited".into(), emailed: false, invite_url: Some(invite_url(core, &inv.token)) })
    })
}

fn resend_invite(core: &Core, ws: String, email: String) -> Result<InviteResult, CoreError> {
    let me = core.user()?;
    core.with_service(|s| {
        s.notes.admin(&ws, &me)?;
        let email = email.trim().to_lowercase();
        let inv = s.people.invites.iter_mut().find(|i| i.workspace_id == ws && i.email == email && i.page_id.is_none());
        let inv = inv.ok_or_else(|| CoreError::not_found("Invite"))?;
        inv.token = new_token("inv");
        inv.expires_at = iso(now_ms() + INVITE_DAYS * 86_400_000);
        Ok(InviteResult { status: "invited".into(), emailed: false, invite_url: Some(invite_url(core, &inv.token)) })
    })
}

fn revoke_invite(core: &Core, ws: String, email: String) -> Result<(), CoreError> {
    let me = core.user()?;
    core.with_service(|s| {
        s.notes.admin(&ws, &me)?;
        let email = email.trim().to_lowercase();
        let before = s.people.invites.len();
        s.people.invites.retain(|i| !(i.workspace_id == ws && i.email == email && i.page_id.is_none()));
        match s.people.invites.len() < before {
            true => Ok(()),
            false => Err(CoreError::not_found("Invite")),
        }
    })
}

fn set_member_role(core: &Core, ws: String, user: String, role: String) -> Result<(), CoreError> {
    let me = core.user()?;
    check_role(&role)?;
    core.with_service(|s| {
        let mine = s.notes.admin(&ws, &me)?;
        let theirs = s.notes.role(&ws, &user).ok_or_else(|| CoreError::not_found("Member"))?;
        if user == me {
            return Err(CoreError::forbidden("You can't change your own role"));
        }
        if (theirs == "owner" || role == "owner") && mine != "owner" {
            return Err(CoreError::forbidden("Only an owner can change an owner"));
        }
        let w = s.notes.workspaces.iter_mut().find(|w| w.id == ws).unwrap();
        w.members.iter_mut().filter(|m| m.user == user).for_each(|m| m.role.clone_from(&role));
        Ok(())
    })
}

fn remove_member(core: &Core, ws: String, user: String) -> Result<(), CoreError> {
    let me = core.user()?;
    core.with_service(|s| {
        let mine = s.notes.admin(&ws, &me)?;
        let theirs = s.notes.role(&ws, &user).ok_or_else(|| CoreError::not_found("Member"))?;
        if user == me {
            return Err(CoreError::forbidden("Leave the workspace instead of removing yourself"));
        }
        if theirs == "owner" && mine != "owner" {
            return Err(CoreError::forbidden("An owner can only be removed by another owner"));
        }
        s.notes.remove_member(&ws, &user);
        Ok(())
    })
}

fn find_invite<'a>(s: &'a Service, token: &str) -> Result<&'a Invite, CoreError> {
    s.people.invites.iter().find(|i| i.token == token.trim()).ok_or_else(|| CoreError::not_found("Invite"))
}

fn invite_info(core: &Core, token: String) -> Result<InviteInfo, CoreError> {
    core.user()?;
    core.with_service(|s| {
        let inv = find_invite(s, &token)?;
        let title = |p: &str| s.notes.page(p).map(|p| p.title.clone()).unwrap_or_default();
        let page = inv.page_id.as_ref().map(|p| InvitedPage { id: p.clone(), title: title(p), can_edit: inv.can_edit });
        Ok(InviteInfo {
            workspace_id: inv.workspace_id.clone(),
            workspace_name: s.notes.workspace_name(&inv.workspace_id),
            invited_by_name: s.user_of(&inv.invited_by).name,
            email: inv.email.clone(),
            role: inv.role.clone(),
            expired: inv.expires_at < now(),
            page,
        })
    })
}

fn accept_invite(core: &Core, token: String) -> Result<AcceptedInvite, CoreError> {
    let me = core.user()?;
    core.with_service(|s| {
        let inv = find_invite(s, &token)?.clone();
        if inv.expires_at < now() {
            return Err(CoreError::server(410, "This invite has expired", "invite_expired"));
        }
        if s.user_of(&me).email.to_lowercase() != inv.email {
            return Err(CoreError::forbidden(&format!("This invite is for {}", inv.email)));
        }
        s.people.invites.retain(|i| i.token != inv.token);
        match &inv.page_id {
            Some(page) => s.add_page_share(page, &me, inv.can_edit, &inv.invited_by),
            None if s.notes.role(&inv.workspace_id, &me).is_none() => {
                let w = s.notes.workspaces.iter_mut().find(|w| w.id == inv.workspace_id).ok_or_else(|| CoreError::not_found("Workspace"))?;
                w.members.push(Member { user: me.clone(), role: inv.role.clone() });
            }
            None => {}
        }
        Ok(AcceptedInvite { workspace_id: inv.workspace_id, page_id: inv.page_id })
    })
}

export!(fn uniffi_nv_core_fn_method_core_workspace_people(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    Ok(ret(&workspace_people(core, arg_str(workspace_id))?))
});

export!(fn uniffi_nv_core_fn_method_core_members(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let (me, ws) = (core.user()?, arg_str(workspace_id));
    Ok(ret(&core.with_service(|s| s.notes.member(&ws, &me).map(|_| s.members_of(&ws)))?))
});

export!(fn uniffi_nv_core_fn_method_core_invite_member(core: &Core, workspace_id: RustBuffer, email: RustBuffer, role: RustBuffer) -> RustBuffer {
    Ok(ret(&invite_member(core, arg_str(workspace_id), arg_str(email), arg_opt_str(role))?))
});

export!(fn uniffi_nv_core_fn_method_core_resend_invite(core: &Core, workspace_id: RustBuffer, email: RustBuffer) -> RustBuffer {
    Ok(ret(&resend_invite(core, arg_str(workspace_id), arg_str(email))?))
});

export!(fn uniffi_nv_core_fn_method_core_revoke_invite(core: &Core, workspace_id: RustBuffer, email: RustBuffer) -> () {
    revoke_invite(core, arg_str(workspace_id), arg_str(email))
});

export!(fn uniffi_nv_core_fn_method_core_set_member_role(core: &Core, workspace_id: RustBuffer, user_id: RustBuffer, role: RustBuffer) -> () {
    set_member_role(core, arg_str(workspace_id), arg_str(user_id), arg_str(role))
});

export!(fn uniffi_nv_core_fn_method_core_remove_member(core: &Core, workspace_id: RustBuffer, user_id: RustBuffer) -> () {
    remove_member(core, arg_str(workspace_id), arg_str(user_id))
});

export!(fn uniffi_nv_core_fn_method_core_invite_info(core: &Core, token: RustBuffer) -> RustBuffer {
    Ok(ret(&invite_info(core, arg_str(token))?))
});

export!(fn uniffi_nv_core_fn_method_core_accept_invite(core: &Core, token: RustBuffer) -> RustBuffer {
    Ok(ret(&accept_invite(core, arg_str(token))?))
});
