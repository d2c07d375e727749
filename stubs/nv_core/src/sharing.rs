// Sharing: pages shared with people (by member or by email, with an invite for someone without an
// account), page share links, what was shared with this account, and notebook access (person
// guests and grants). Pages and notebooks are the tree's: their grants live on the tree's notebooks,
// where the tree's visibility check reads them (a private notebook is hidden from members without
// a grant); this module keeps page shares and links.

use crate::ffi::{arg, arg_bool, arg_str, ret, CoreError, RustBuffer};
use crate::people::{invite_url, new_token, valid_email, WorkspaceMember};
use crate::store::{now, Core, Service};
use crate::tasks::{teams_of, TaskTeam};
use crate::tree::{Grant, GrantPrincipalKind, GrantRole, Notebook, TrashKind};
use crate::workspace::{is_admin, with_me};

/// A live page of the tree, with its workspace.
pub struct PageRef {
    pub id: String,
    pub workspace_id: String,
}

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

#[derive(Default)]
pub struct Sharing {
    pub shares: Vec<PageShare>,
    pub links: Vec<ShareLink>,
}
persist!(Sharing { shares, links });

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
pub struct NotebookGrant {
    kind: GrantPrincipalKind,
    principal_id: String,
    role: GrantRole,
    name: Option<String>,
}
persist!(NotebookGrant { kind, principal_id, role, name });

#[derive(Default)]
pub struct NotebookGrants {
    pub notebook_id: String,
    pub workspace_id: String,
    pub created_by: String,
    pub visibility: String,
    pub grants: Vec<NotebookGrant>,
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
    fn share_of(&self, page: &str, user: &str) -> Option<&PageShare> {
        self.sharing.shares.iter().find(|s| s.page_id == page && s.user_id == user)
    }

    /// A live page of the tree for one who reads it: a member who sees its notebook, or one it was
    /// shared with; forbidden when unseen, not_found when unknown or in the trash.
    pub fn page_for_reading(&self, id: &str, me: &str) -> Result<PageRef, CoreError> {
        let seen = self.notes.reach(TrashKind::Page, id, me, false).is_ok() || self.share_of(id, me).is_some();
        match (self.notes.page_live(id), seen) {
            (true, true) => Ok(PageRef { id: id.into(), workspace_id: self.notes.ws_of(TrashKind::Page, id) }),
            (true, false) => Err(CoreError::forbidden("You don't have access to this page")),
            (false, _) => Err(CoreError::not_found("Page")),
        }
    }

    /// The page for a caller who may change who it is shared with (its workspace's non-viewers).
    fn page_for_sharing(&self, id: &str, me: &str) -> Result<PageRef, CoreError> {
        let p = self.page_for_reading(id, me)?;
        match self.notes.role(&p.workspace_id, me).as_deref() {
            Some("viewer") | None => Err(CoreError::forbidden("You can't share this page")),
            _ => Ok(p),
        }
    }

    /// Shares `page` with `user` (or changes the edit right of an existing share); a new share is
    /// told to them.
    pub fn add_page_share(&mut self, page: &str, user: &str, can_edit: bool, by: &str) {
        let new = self.share_of(page, user).is_none();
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
        if !new {
            return;
        }
        let title = self.notes.page(page).map(|p| p.title.clone()).unwrap_or_default();
        let ws = self.notes.ws_of(TrashKind::Page, page);
        if let Some(n) = self.tell(user, by, "shared", &format!("shared “{title}” with you"), "", &ws) {
            n.page_id = Some(page.into());
        }
    }

    fn page_shares(&self, p: &PageRef) -> PageShares {
        let shares = (self.sharing.shares.iter().filter(|s| s.page_id == p.id))
            .map(|s| {
                let u = self.user_of(&s.user_id);
                let member = self.notes.role(&p.workspace_id, &s.user_id).is_some();
                PageShareEntry { user_id: u.id, name: u.name, email: u.email, color: u.color, can_edit: s.can_edit, member }
            })
            .collect();
        let invites = (self.people.invites.iter().filter(|i| i.page_id.as_deref() == Some(&p.id)))
            .map(|i| PageInviteEntry { email: i.email.clone(), can_edit: i.can_edit, expires_at: Some(i.expires_at.clone()), created_at: i.created_at.clone() })
            .collect();
        PageShares { shares, invites }
    }
}

fn shared(s: &Service, p: &PageRef, status: &str, invite_url: Option<String>) -> PageShareResult {
    PageShareResult { status: status.into(), emailed: false, invite_url, shares: s.page_shares(p) }
}

export!(fn uniffi_nv_core_fn_method_core_page_shares(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    with_me(core, |s, me| s.page_for_reading(&id, me).map(|p| ret(&s.page_shares(&p))))
});

export!(fn uniffi_nv_core_fn_method_core_share_page_with_member(core: &Core, page_id: RustBuffer, user_id: RustBuffer, can_edit: i8) -> RustBuffer {
    let (id, user, can_edit) = (arg_str(page_id), arg_str(user_id), arg_bool(can_edit));
    with_me(core, |s, me| {
        let p = s.page_for_sharing(&id, me)?;
        if user == me {
            return Err(CoreError::invalid("You already have this page"));
        }
        if s.notes.role(&p.workspace_id, &user).is_none() {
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
            true => s.page_for_reading(&id, me)?,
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
    core.url(&format!("/s/{token}"))
}

export!(fn uniffi_nv_core_fn_method_core_page_share_link(core: &Core, page_id: RustBuffer) -> RustBuffer {
    let id = arg_str(page_id);
    with_me(core, |s, me| {
        let p = s.page_for_reading(&id, me)?;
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
                let p = s.notes.page(&x.page_id).filter(|p| s.notes.page_live(&p.id))?;
                let ws = s.notes.ws_of(TrashKind::Page, &p.id);
                Some(SharedPageEntry {
                    id: p.id.clone(),
                    title: p.title.clone(),
                    icon: p.icon.clone(),
                    workspace_name: s.notes.workspace_name(&ws),
                    member: s.notes.role(&ws, me).is_some(),
                    workspace_id: ws,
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
    /// Live notebook `id` for its creator or a workspace owner/admin (403 for other members who see
    /// it, 404 for the rest).
    fn notebook_for_owner(&self, id: &str, me: &str) -> Result<&Notebook, CoreError> {
        let nb = self.notes.notebook(id).filter(|n| n.trashed.is_none()).ok_or_else(|| CoreError::not_found("Notebook"))?;
        let role = self.notes.member(&nb.workspace_id, me).map_err(|_| CoreError::not_found("Notebook"))?;
        match () {
            _ if nb.created_by == me || is_admin(&role) => Ok(nb),
            _ if self.notes.visible(nb, me) => Err(CoreError::forbidden("Only the notebook's owner can change who has it")),
            _ => Err(CoreError::not_found("Notebook")),
        }
    }

    /// The grants of notebook `nb` with their principals' names.
    pub fn grants_out(&self, nb: &Notebook) -> NotebookGrants {
        let grants = (nb.grants.iter())
            .map(|g| {
                let name = match g.kind {
                    GrantPrincipalKind::User => self.account(&g.principal_id).map(|a| a.user.name.clone()),
                    GrantPrincipalKind::Team => self.team(&g.principal_id).map(|t| t.team.name.clone()),
                    GrantPrincipalKind::Workspace => Some(self.notes.workspace_name(&g.principal_id)),
                };
                NotebookGrant { kind: g.kind, principal_id: g.principal_id.clone(), role: g.role, name }
            })
            .collect();
        NotebookGrants {
            notebook_id: nb.id.clone(),
            workspace_id: nb.workspace_id.clone(),
            created_by: nb.created_by.clone(),
            visibility: nb.visibility.clone(),
            grants,
        }
    }

    fn check_principal(&self, ws: &str, kind: GrantPrincipalKind, id: &str) -> Result<(), CoreError> {
        let ok = match kind {
            GrantPrincipalKind::User => self.notes.role(ws, id).is_some(),
            GrantPrincipalKind::Team => self.team(id).is_some_and(|t| t.workspace_id == ws),
            GrantPrincipalKind::Workspace => id == ws,
        };
        ok.then_some(()).ok_or_else(|| CoreError::not_found(&format!("{kind:?} in this workspace")))
    }

    /// Changes the grants of notebook `id` (its owner's call) and returns them.
    fn change_grants(&mut self, id: &str, me: &str, f: impl FnOnce(&mut Vec<Grant>)) -> Result<NotebookGrants, CoreError> {
        self.notebook_for_owner(id, me)?;
        let nb = self.notes.notebooks.iter_mut().find(|n| n.id == id).unwrap();
        f(&mut nb.grants);
        Ok(self.grants_out(self.notes.notebook(id).unwrap()))
    }
}

export!(fn uniffi_nv_core_fn_method_core_notebook_shares(core: &Core, notebook_id: RustBuffer) -> RustBuffer {
    let id = arg_str(notebook_id);
    with_me(core, |s, me| {
        s.notes.reach_live(TrashKind::Notebook, &id, me, false)?;
        let nb = s.notes.notebook(&id).unwrap();
        let user_ids = nb.grants.iter().filter(|g| g.kind == GrantPrincipalKind::User).map(|g| g.principal_id.clone()).collect();
        Ok(ret(&NotebookShares { visibility: nb.visibility.clone(), created_by: nb.created_by.clone(), user_ids }))
    })
});

// Replaces the notebook's person guests (new ones may edit; kept ones keep their role).
export!(fn uniffi_nv_core_fn_method_core_set_notebook_shares(core: &Core, notebook_id: RustBuffer, user_ids: RustBuffer) -> RustBuffer {
    let (id, users) = (arg_str(notebook_id), arg::<Vec<String>>(user_ids));
    with_me(core, |s, me| {
        let ws = s.notebook_for_owner(&id, me)?.workspace_id.clone();
        for u in &users {
            s.check_principal(&ws, GrantPrincipalKind::User, u)?;
        }
        let out = s.change_grants(&id, me, |grants| {
            grants.retain(|g| g.kind != GrantPrincipalKind::User || users.contains(&g.principal_id));
            for u in &users {
                if !grants.iter().any(|g| g.kind == GrantPrincipalKind::User && &g.principal_id == u) {
                    grants.push(Grant { kind: GrantPrincipalKind::User, principal_id: u.clone(), role: GrantRole::Edit });
                }
            }
        })?;
        Ok(ret(&out.grants.into_iter().filter(|g| g.kind == GrantPrincipalKind::User).map(|g| g.principal_id).collect::<Vec<_>>()))
    })
});

export!(fn uniffi_nv_core_fn_method_core_notebook_grants(core: &Core, notebook_id: RustBuffer) -> RustBuffer {
    let id = arg_str(notebook_id);
    with_me(core, |s, me| s.notebook_for_owner(&id, me).map(|nb| ret(&s.grants_out(nb))))
});

export!(fn uniffi_nv_core_fn_method_core_add_notebook_grant(core: &Core, notebook_id: RustBuffer, principal_kind: RustBuffer, principal_id: RustBuffer, role: RustBuffer) -> RustBuffer {
    let (id, kind, principal, role) = (arg_str(notebook_id), arg::<GrantPrincipalKind>(principal_kind), arg_str(principal_id), arg::<GrantRole>(role));
    with_me(core, |s, me| {
        let ws = s.notebook_for_owner(&id, me)?.workspace_id.clone();
        s.check_principal(&ws, kind, &principal)?;
        let out = s.change_grants(&id, me, |grants| match grants.iter_mut().find(|g| g.kind == kind && g.principal_id == principal) {
            Some(g) => g.role = role,
            None => grants.push(Grant { kind, principal_id: principal, role }),
        })?;
        Ok(ret(&out))
    })
});

export!(fn uniffi_nv_core_fn_method_core_remove_notebook_grant(core: &Core, notebook_id: RustBuffer, principal_kind: RustBuffer, principal_id: RustBuffer) -> RustBuffer {
    let (id, kind, principal) = (arg_str(notebook_id), arg::<GrantPrincipalKind>(principal_kind), arg_str(principal_id));
    with_me(core, |s, me| Ok(ret(&s.change_grants(&id, me, |grants| grants.retain(|g| !(g.kind == kind && g.principal_id == principal)))?)))
});

export!(fn uniffi_nv_core_fn_method_core_share_candidates(core: &Core, workspace_id: RustBuffer) -> RustBuffer {
    let ws = arg_str(workspace_id);
    with_me(core, |s, me| {
        s.notes.member(&ws, me)?;
        let c = ShareCandidates { workspace_id: ws.clone(), workspace_name: s.notes.workspace_name(&ws), people: s.members_of(&ws), teams: teams_of(s, &ws) };
        Ok(ret(&c))
    })
});
