// Sharing: pages shared with people (by member or by email, with an invite for someone without an
// account), page share links, what was shared with this account, and notebook access (person
// guests and grants; a private notebook is hidden from members without a grant).
//
// Pages and notebooks themselves belong to the tree. This module keeps only access records and asks
// `page_ref` / `notebook_ref` for what it needs to know about one; until the tree answers those,
// a page or notebook first named by a member is taken to be in that member's home workspace.

use crate::ffi::{arg, arg_bool, arg_str, ret, CoreError, RustBuffer};
use crate::people::{can_manage, invite_url, new_token, valid_email, WorkspaceMember};
use crate::store::{now, Core, Service};
use crate::tasks::{teams_of, TaskTeam};

persist_enum!(pub enum GrantPrincipalKind { User, Team, Workspace });
persist_enum!(pub enum GrantRole { View, Edit, Manage });

/// What sharing knows about a page.
#[derive(Default, Clone)]
pub struct PageRef {
    pub id: String,
    pub workspace_id: String,
    pub notebook_id: Option<String>,
    pub title: String,
    pub icon: Option<String>,
    pub created_by: String,
}
persist!(PageRef { id, workspace_id, notebook_id, title, icon, created_by });

#[derive(Default, Clone)]
pub struct PageShare {
    pub page_id: String,
    pub user_id: String,
    pub can_edit: bool,
    pub shared_by: String,
    pub shared_at: String,
}
persist!(PageShare { page_id, user_id, can_edit, shared_by, shared_at });

#[derive(Default, Clone)]
pub struct ShareLink {
    pub page_id: String,
    pub token: String,
    pub created_by: String,
    pub created_at: String,
}
persist!(ShareLink { page_id, token, created_by, created_at });

#[derive(Default, Clone)]
pub struct Grant {
    pub kind: GrantPrincipalKind,
    pub principal_id: String,
    pub role: GrantRole,
}
persist!(Grant { kind, principal_id, role });

/// Access to one notebook: "shared" (every member) or "private" (creator, managers and grants).
#[derive(Default, Clone)]
pub struct NotebookAccess {
    pub notebook_id: String,
    pub workspace_id: String,
    pub created_by: String,
    pub visibility: String,
    pub grants: Vec<Grant>,
}
persist!(NotebookAccess { notebook_id, workspace_id, created_by, visibility, grants });

#[derive(Default)]
pub struct Sharing {
    pub pages: Vec<PageRef>,
    pub shares: Vec<PageShare>,
    pub links: Vec<ShareLink>,
    pub notebooks: Vec<NotebookAccess>,
}
persist!(Sharing { pages, shares, links, notebooks });

// ---- wire records ----

#[derive(Default)]
struct PageShareEntry {
    user_id: String,
    name: String,
    email: String,
    color: String,
    can_edit: bool,
    member: bool,
}
persist!(PageShareEntry { user_id, name, email, color, can_edit, member });

#[derive(Default)]
struct PageInviteEntry {
    email: String,
    can_edit: bool,
    expires_at: Option<String>,
    created_at: String,
}
persist!(PageInviteEntry { email, can_edit, expires_at, created_at });

#[derive(Default)]
struct PageShares {
    shares: Vec<PageShareEntry>,
    invites: Vec<PageInviteEntry>,
}
persist!(PageShares { shares, invites });

#[derive(Default)]
struct PageShareResult {
    status: String,
    emailed: bool,
    invite_url: Option<String>,
    shares: PageShares,
}
persist!(PageShareResult { status, emailed, invite_url, shares });

#[derive(Default)]
struct PageShareLink {
    url: String,
}
persist!(PageShareLink { url });

#[derive(Default)]
struct SharedPageEntry {
    id: String,
    title: String,
    icon: Option<String>,
    workspace_id: String,
    workspace_name: String,
    member: bool,
    can_edit: bool,
    shared_by_name: Option<String>,
    shared_at: String,
}
persist!(SharedPageEntry { id, title, icon, workspace_id, workspace_name, member, can_edit, shared_by_name, shared_at });

#[derive(Default)]
struct NotebookShares {
    visibility: String,
    created_by: String,
    user_ids: Vec<String>,
}
persist!(NotebookShares { visibility, created_by, user_ids });

#[derive(Default)]
struct NotebookGrant {
    kind: GrantPrincipalKind,
    principal_id: String,
    role: GrantRole,
    name: Option<String>,
}
persist!(NotebookGrant { kind, principal_id, role, name });

#[derive(Default)]
struct NotebookGrants {
    notebook_id: String,
    workspace_id: String,
    created_by: String,
    visibility: String,
    grants: Vec<NotebookGrant>,
}
persist!(NotebookGrants { notebook_id, workspace_id, created_by, visibility, grants });

#[derive(Default)]
struct ShareCandidates {
    workspace_id: String,
    workspace_name: String,
    people: Vec<WorkspaceMember>,
    teams: Vec<TaskTeam>,
}
persist!(ShareCandidates { workspace_id, workspace_name, people, teams });

// ---- pages ----

impl Service {
    /// What sharing knows of page `id` (see the module note for pages the tree has not told it of).
    pub fn page_ref(&mut self, id: &str, me: &str) -> Result<PageRef, CoreError> {
        if id.trim().is_empty() {
            return Err(CoreError::invalid("No page given"));
        }
        if let Some(p) = self.sharing.pages.iter().find(|p| p.id == id) {
            return Ok(p.clone());
        }
        let p = PageRef { id: id.into(), workspace_id: self.home_workspace(me), created_by: me.into(), ..Default::default() };
        self.sharing.pages.push(p.clone());
        Ok(p)
    }

    pub fn page_title(&self, id: &str) -> String {
        self.sharing.pages.iter().find(|p| p.id == id).map(|p| p.title.clone()).unwrap_or_default()
    }

    fn share_of(&self, page: &str, user: &str) -> Option<&PageShare> {
        self.sharing.shares.iter().find(|s| s.page_id == page && s.user_id == user)
    }

    /// Members who see the page's notebook read it; so does anyone it was shared with.
    fn page_readable(&self, p: &PageRef, me: &str) -> bool {
        let in_ws = self.is_member(&p.workspace_id, me) && p.notebook_id.as_deref().is_none_or(|nb| self.notebook_visible(nb, me));
        in_ws || self.share_of(&p.id, me).is_some()
    }

    /// The page for a caller who may change who it is shared with (its workspace's non-viewers).
    fn page_for_sharing(&mut self, id: &str, me: &str) -> Result<PageRef, CoreError> {
        let p = self.page_ref(id, me)?;
        if !self.page_readable(&p, me) {
            return Err(CoreError::not_found("Page"));
        }
        match self.role_of(&p.workspace_id, me) {
            Some("viewer") | None => Err(CoreError::forbidden("You can't share this page")),
            _ => Ok(p),
        }
    }

    /// Shares `page` with `user` (or changes the edit right of an existing share).
    pub fn add_page_share(&mut self, page: &str, user: &str, can_edit: bool, by: &str) {
        match self.sharing.shares.iter_mut().find(|s| s.page_id == page && s.user_id == user) {
            Some(s) => s.can_edit = can_edit,
            None => self.sharing.shares.push(PageShare {
                page_id: page.into(),
                user_id: user.into(),
                can_edit,
                shared_by: by.into(),
                shared_at: now(),
            }),
        }
    }

    fn page_shares(&self, p: &PageRef) -> PageShares {
        let shares = (self.sharing.shares.iter().filter(|s| s.page_id == p.id))
            .map(|s| {
                let u = self.user_of(&s.user_id);
                let member = self.is_member(&p.workspace_id, &s.user_id);
                PageShareEntry { user_id: u.id, name: u.name, email: u.email, color: u.color, can_edit: s.can_edit, member }
            })
            .collect();
        let invites = (self.people.invites.iter().filter(|i| i.page_id.as_deref() == Some(&p.id)))
            .map(|i| PageInviteEntry { email: i.email.clone(), can_edit: i.can_edit, expires_at: Some(i.expires_at.clone()), created_at: i.created_at.clone() })
            .collect();
        PageShares { shares, invites }
    }
}

fn with_me<R>(core: &Core, f: impl FnOnce(&mut Service, &str) -> Result<R, CoreError>) -> Result<R, CoreError> {
    let me = core.me()?;
    core.with_service(|s| {
        s.home_workspace(&me);
        f(s, &me)
    })
}

fn shared(s: &Service, p: &PageRef, status: &str, invite_url: Option<String>) -> PageShareResult {
    PageShareResult { status: status.into(), emailed: false, invite_url, shares: s.page_shares(p) }
}

export!(fn uniffi_nv_core_fn_method_core_page_shares(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    with_me(core, |s, me| {
        let p = s.page_ref(&id, me)?;
        match s.page_readable(&p, me) {
            true => Ok(ret(&s.page_shares(&p))),
            false => Err(CoreError::not_found("Page")),
        }
    })
});

export!(fn uniffi_nv_core_fn_method_core_share_page_with_member(core: &Core, page_id: RustBuffer, user_id: RustBuffer, can_edit: i8) -> RustBuffer {
    let (id, user, can_edit) = (arg_str(page_id), arg_str(user_id), arg_bool(can_edit));
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        if user == me {
            return Err(CoreError::invalid("You already have this page"));
        }
        if !s.is_member(&p.workspace_id, &user) {
            return Err(CoreError::not_found("Member"));
        }
        s.add_page_share(&p.id, &user, can_edit, me);
        Ok(ret(&shared(s, &p, "shared", None)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_share_page_by_email(core: &Core, page_id: RustBuffer, email: RustBuffer, can_edit: i8) -> RustBuffer {
    let (id, email, can_edit) = (arg_str(page_id), arg_str(email).trim().to_lowercase(), arg_bool(can_edit));
    if !valid_email(&email) {
        return Err(CoreError::invalid("Enter a valid email address"));
    }
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        match s.account_by_email(&email).map(|a| a.user.id.clone()) {
            Some(user) if user == me => Err(CoreError::invalid("You already have this page")),
            Some(user) => {
                s.add_page_share(&p.id, &user, can_edit, me);
                Ok(ret(&shared(s, &p, "shared", None)))
            }
            None => {
                let inv = s.add_invite(&p.workspace_id, &email, "guest", me, Some((&p.id, can_edit)));
                Ok(ret(&shared(s, &p, "invited", Some(invite_url(core, &inv.token)))))
            }
        }
    })
});

export!(fn uniffi_nv_core_fn_method_core_set_page_share_edit(core: &Core, page_id: RustBuffer, user_id: RustBuffer, can_edit: i8) -> RustBuffer {
    let (id, user, can_edit) = (arg_str(page_id), arg_str(user_id), arg_bool(can_edit));
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        let share = s.sharing.shares.iter_mut().find(|x| x.page_id == p.id && x.user_id == user);
        share.ok_or_else(|| CoreError::not_found("Share"))?.can_edit = can_edit;
        Ok(ret(&s.page_shares(&p)))
    })
});

// A sharer removes anyone's share; anyone removes their own (leaving the page).
export!(fn uniffi_nv_core_fn_method_core_remove_page_share(core: &Core, page_id: RustBuffer, user_id: RustBuffer) -> RustBuffer {
    let (id, user) = (arg_str(page_id), arg_str(user_id));
    with_me(core, |s, me| {
        let p = match user == me {
            true => s.page_ref(&id, me)?,
            false => s.page_for_sharing(&id, me)?,
        };
        if s.share_of(&p.id, &user).is_none() {
            return Err(CoreError::not_found("Share"));
        }
        s.sharing.shares.retain(|x| !(x.page_id == p.id && x.user_id == user));
        Ok(ret(&s.page_shares(&p)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_revoke_page_invite(core: &Core, page_id: RustBuffer, email: RustBuffer) -> RustBuffer {
    let (id, email) = (arg_str(page_id), arg_str(email).trim().to_lowercase());
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        let before = s.people.invites.len();
        s.people.invites.retain(|i| !(i.page_id.as_deref() == Some(&p.id) && i.email == email));
        match s.people.invites.len() < before {
            true => Ok(ret(&s.page_shares(&p))),
            false => Err(CoreError::not_found("Invite")),
        }
    })
});

fn link_url(core: &Core, token: &str) -> String {
    format!("{}/s/{token}", core.server_url.trim_end_matches('/'))
}

export!(fn uniffi_nv_core_fn_method_core_page_share_link(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    with_me(core, |s, me| {
        let p = s.page_ref(&id, me)?;
        if !s.page_readable(&p, me) {
            return Err(CoreError::not_found("Page"));
        }
        let link = s.sharing.links.iter().find(|l| l.page_id == p.id);
        Ok(ret(&link.map(|l| PageShareLink { url: link_url(core, &l.token) })))
    })
});

export!(fn uniffi_nv_core_fn_method_core_create_page_share_link(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        if !s.sharing.links.iter().any(|l| l.page_id == p.id) {
            let link = ShareLink { page_id: p.id.clone(), token: new_token("shr"), created_by: me.into(), created_at: now() };
            s.sharing.links.push(link);
        }
        let l = s.sharing.links.iter().find(|l| l.page_id == p.id).map(|l| l.token.clone()).unwrap_or_default();
        Ok(ret(&PageShareLink { url: link_url(core, &l) }))
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_page_share_link(core: &Core, page_id: RustBuffer) -> () {
    let id = arg_str(page_id);
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        match s.sharing.links.iter().position(|l| l.page_id == p.id) {
            Some(i) => Ok(drop(s.sharing.links.remove(i))),
            None => Err(CoreError::not_found("Share link")),
        }
    })
});

export!(fn uniffi_nv_core_fn_method_core_shared_pages(core: &Core) -> RustBuffer {
    with_me(core, |s, me| {
        let mut list: Vec<SharedPageEntry> = (s.sharing.shares.iter().filter(|x| x.user_id == me))
            .filter_map(|x| {
                let p = s.sharing.pages.iter().find(|p| p.id == x.page_id)?;
                Some(SharedPageEntry {
                    id: p.id.clone(),
                    title: p.title.clone(),
                    icon: p.icon.clone(),
                    workspace_id: p.workspace_id.clone(),
                    workspace_name: s.workspace_name(&p.workspace_id),
                    member: s.is_member(&p.workspace_id, me),
                    can_edit: x.can_edit,
                    shared_by_name: Some(s.user_of(&x.shared_by).name),
                    shared_at: x.shared_at.clone(),
                })
            })
            .collect();
        list.sort_by(|a, b| b.shared_at.cmp(&a.shared_at));
        Ok(ret(&list))
    })
});

// ---- notebooks ----

impl Service {
    /// What sharing knows of notebook `id` (see the module note).
    pub fn notebook_ref(&mut self, id: &str, me: &str) -> Result<usize, CoreError> {
        if id.trim().is_empty() {
            return Err(CoreError::invalid("No notebook given"));
        }
        if let Some(i) = self.sharing.notebooks.iter().position(|n| n.notebook_id == id) {
            return Ok(i);
        }
        let ws = self.home_workspace(me);
        let nb = NotebookAccess { notebook_id: id.into(), workspace_id: ws, created_by: me.into(), visibility: "shared".into(), grants: vec![] };
        self.sharing.notebooks.push(nb);
        Ok(self.sharing.notebooks.len() - 1)
    }

    /// "private" or "shared" (what the tree's notebook visibility switch sets).
    pub fn set_notebook_visibility(&mut self, id: &str, me: &str, visibility: &str) -> Result<(), CoreError> {
        let i = self.notebook_ref(id, me)?;
        self.sharing.notebooks[i].visibility = visibility.into();
        Ok(())
    }

    fn grant_reaches(&self, nb: &NotebookAccess, g: &Grant, account: &str) -> bool {
        match g.kind {
            GrantPrincipalKind::User => g.principal_id == account,
            GrantPrincipalKind::Team => self.team(&g.principal_id).is_some_and(|t| t.team.member_ids.iter().any(|m| m == account)),
            GrantPrincipalKind::Workspace => g.principal_id == nb.workspace_id && self.is_member(&nb.workspace_id, account),
        }
    }

    /// A private notebook is hidden from members without a grant (its creator and the workspace's
    /// owners and admins always see it); a shared one is seen by every member.
    pub fn notebook_visible(&self, id: &str, account: &str) -> bool {
        let Some(nb) = self.sharing.notebooks.iter().find(|n| n.notebook_id == id) else {
            return true;
        };
        let Some(role) = self.role_of(&nb.workspace_id, account) else {
            return nb.grants.iter().any(|g| g.kind == GrantPrincipalKind::User && g.principal_id == account);
        };
        nb.visibility != "private" || nb.created_by == account || can_manage(role) || nb.grants.iter().any(|g| self.grant_reaches(nb, g, account))
    }

    /// The notebook for its creator or a workspace owner/admin (403 for other members).
    fn notebook_for_owner(&mut self, id: &str, me: &str) -> Result<usize, CoreError> {
        let i = self.notebook_ref(id, me)?;
        let nb = &self.sharing.notebooks[i];
        if !self.notebook_visible(id, me) {
            return Err(CoreError::not_found("Notebook"));
        }
        match nb.created_by == me || self.role_of(&nb.workspace_id, me).is_some_and(can_manage) {
            true => Ok(i),
            false => Err(CoreError::forbidden("Only the notebook's owner can change who has it")),
        }
    }

    fn grants_out(&self, i: usize) -> NotebookGrants {
        let nb = &self.sharing.notebooks[i];
        let grants = (nb.grants.iter())
            .map(|g| {
                let name = match g.kind {
                    GrantPrincipalKind::User => self.account(&g.principal_id).map(|a| a.user.name.clone()),
                    GrantPrincipalKind::Team => self.team(&g.principal_id).map(|t| t.team.name.clone()),
                    GrantPrincipalKind::Workspace => Some(self.workspace_name(&g.principal_id)),
                };
                NotebookGrant { kind: g.kind, principal_id: g.principal_id.clone(), role: g.role, name }
            })
            .collect();
        NotebookGrants {
            notebook_id: nb.notebook_id.clone(),
            workspace_id: nb.workspace_id.clone(),
            created_by: nb.created_by.clone(),
            visibility: nb.visibility.clone(),
            grants,
        }
    }

    fn check_principal(&self, ws: &str, kind: GrantPrincipalKind, id: &str) -> Result<(), CoreError> {
        let ok = match kind {
            GrantPrincipalKind::User => self.is_member(ws, id),
            GrantPrincipalKind::Team => self.team(id).is_some_and(|t| t.workspace_id == ws),
            GrantPrincipalKind::Workspace => id == ws,
        };
        ok.then_some(()).ok_or_else(|| CoreError::not_found(&format!("{kind:?} in this workspace")))
    }
}

export!(fn uniffi_nv_core_fn_method_core_notebook_shares(core: &Core, notebook_id: RustBuffer) -> RustBuffer {
    let id = arg_str(notebook_id);
    with_me(core, |s, me| {
        let i = s.notebook_ref(&id, me)?;
        if !s.notebook_visible(&id, me) {
            return Err(CoreError::not_found("Notebook"));
        }
        let nb = &s.sharing.notebooks[i];
        let user_ids = nb.grants.iter().filter(|g| g.kind == GrantPrincipalKind::User).map(|g| g.principal_id.clone()).collect();
        Ok(ret(&NotebookShares { visibility: nb.visibility.clone(), created_by: nb.created_by.clone(), user_ids }))
    })
});

// Replaces the notebook's person guests (new ones may edit; kept ones keep their role).
export!(fn uniffi_nv_core_fn_method_core_set_notebook_shares(core: &Core, notebook_id: RustBuffer, user_ids: RustBuffer) -> RustBuffer {
    let (id, users) = (arg_str(notebook_id), arg::<Vec<String>>(user_ids));
    with_me(core, |s, me| {
        let i = s.notebook_for_owner(&id, me)?;
        let ws = s.sharing.notebooks[i].workspace_id.clone();
        for u in &users {
            s.check_principal(&ws, GrantPrincipalKind::User, u)?;
        }
        let nb = &mut s.sharing.notebooks[i];
        nb.grants.retain(|g| g.kind != GrantPrincipalKind::User || users.contains(&g.principal_id));
        for u in &users {
            if !nb.grants.iter().any(|g| g.kind == GrantPrincipalKind::User && &g.principal_id == u) {
                nb.grants.push(Grant { kind: GrantPrincipalKind::User, principal_id: u.clone(), role: GrantRole::Edit });
            }
        }
        Ok(ret(&nb.grants.iter().filter(|g| g.kind == GrantPrincipalKind::User).map(|g| g.principal_id.clone()).collect::<Vec<_>>()))
    })
});

export!(fn uniffi_nv_core_fn_method_core_notebook_grants(core: &Core, notebook_id: RustBuffer) -> RustBuffer {
    let id = arg_str(notebook_id);
    with_me(core, |s, me| s.notebook_for_owner(&id, me).map(|i| ret(&s.grants_out(i))))
});

export!(fn uniffi_nv_core_fn_method_core_add_notebook_grant(core: &Core, notebook_id: RustBuffer, principal_kind: RustBuffer, principal_id: RustBuffer, role: RustBuffer) -> RustBuffer {
    let (id, kind, principal, role) = (arg_str(notebook_id), arg::<GrantPrincipalKind>(principal_kind), arg_str(principal_id), arg::<GrantRole>(role));
    with_me(core, |s, me| {
        let i = s.notebook_for_owner(&id, me)?;
        s.check_principal(&s.sharing.notebooks[i].workspace_id.clone(), kind, &principal)?;
        let grants = &mut s.sharing.notebooks[i].grants;
        match grants.iter_mut().find(|g| g.kind == kind && g.principal_id == principal) {
            Some(g) => g.role = role,
            None => grants.push(Grant { kind, principal_id: principal, role }),
        }
        Ok(ret(&s.grants_out(i)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_remove_notebook_grant(core: &Core, notebook_id: RustBuffer, principal_kind: RustBuffer, principal_id: RustBuffer) -> RustBuffer {
    let (id, kind, principal) = (arg_str(notebook_id), arg::<GrantPrincipalKind>(principal_kind), arg_str(principal_id));
    with_me(core, |s, me| {
        let i = s.notebook_for_owner(&id, me)?;
        s.sharing.notebooks[i].grants.retain(|g| !(g.kind == kind && g.principal_id == principal));
        Ok(ret(&s.grants_out(i)))
    })
});

export!(fn uniffi_nv_core_fn_method_core_share_candidates(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| {
        s.require_member(&ws, me)?;
        let c = ShareCandidates { workspace_id: ws.clone(), workspace_name: s.workspace_name(&ws), people: s.members_of(&ws), teams: teams_of(s, &ws) };
        Ok(ret(&c))
    })
});
