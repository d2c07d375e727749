// Workspaces and their members' roles, each account's default workspace, and the activity log that
// changes write. A new account gets one workspace of its own on its first call here.

use crate::ffi::{arg_str, ret, ret_str, CoreError, RustBuffer};
use crate::store::{now, now_ms, Core, Service};
use crate::tree::{Notebook, Page, Section};

#[derive(Default, Clone)]
pub struct Member {
    pub user: String,
    /// "owner", "admin", "member" or "viewer"
    pub role: String,
}
persist!(Member { user, role });

#[derive(Default, Clone)]
pub struct Workspace {
    pub id: String,
    pub name: String,
    pub created_at: String,
    pub members: Vec<Member>,
}
persist!(Workspace { id, name, created_at, members });

/// ActivityEntry = { id: i64, workspace_id, actor_id: Option<String>, verb, target_type, target_id, summary, created_at }
#[derive(Default, Clone)]
pub struct ActivityEntry {
    pub id: i64,
    pub workspace_id: String,
    pub actor_id: Option<String>,
    pub verb: String,
    pub target_type: String,
    pub target_id: String,
    pub summary: String,
    pub created_at: String,
}
persist!(ActivityEntry { id, workspace_id, actor_id, verb, target_type, target_id, summary, created_at });

/// Workspaces with their members and teams, the notebook tree and the activity log: what
/// `Service::notes` keeps.
#[derive(Default, Clone)]
pub struct Notes {
    pub workspaces: Vec<Workspace>,
    pub notebooks: Vec<Notebook>,
    pub sections: Vec<Section>,
    pub pages: Vec<Page>,
    pub activity: Vec<ActivityEntry>,
    /// account id -> default workspace id
    pub defaults: std::collections::BTreeMap<String, String>,
    /// accounts that were given their first workspace
    pub homed: Vec<String>,
    /// The account last signed in on this store: whose cached data a core shows before a session.
    pub last_user: String,
    /// Teams of workspace members (tasks.rs manages them; notebook grants reach them).
    pub teams: Vec<crate::tasks::Team>,
}
persist!(Notes { workspaces, notebooks, sections, pages, activity, defaults, homed, last_user, teams });

/// Workspace = { id, name, role, created_at }
#[derive(Default)]
pub struct WorkspaceOut {
    pub id: String,
    pub name: String,
    pub role: String,
    pub created_at: String,
}
persist!(WorkspaceOut { id, name, role, created_at });

pub fn is_admin(role: &str) -> bool {
    role == "owner" || role == "admin"
}

impl Notes {
    pub fn workspace(&self, id: &str) -> Option<&Workspace> {
        self.workspaces.iter().find(|w| w.id == id)
    }

    /// `user`'s role in workspace `ws`, or None when either is unknown or not a member.
    pub fn role(&self, ws: &str, user: &str) -> Option<String> {
        self.workspace(ws)?.members.iter().find(|m| m.user == user).map(|m| m.role.clone())
    }

    /// The role of a member; not_found for an unknown workspace or one `user` is not in.
    pub fn member(&self, ws: &str, user: &str) -> Result<String, CoreError> {
        self.role(ws, user).ok_or_else(|| CoreError::not_found("Workspace"))
    }

    /// A member that may change the tree (not a viewer).
    pub fn editor(&self, ws: &str, user: &str) -> Result<String, CoreError> {
        let role = self.member(ws, user)?;
        match role.as_str() {
            "viewer" => Err(CoreError::forbidden("Viewers can't change this workspace")),
            _ => Ok(role),
        }
    }

    pub fn admin(&self, ws: &str, user: &str) -> Result<String, CoreError> {
        let role = self.member(ws, user)?;
        if !is_admin(&role) {
            return Err(CoreError::forbidden("Only the workspace's owner or an admin can do this"));
        }
        Ok(role)
    }

    /// The workspaces `user` belongs to, in creation order.
    pub fn mine<'a>(&'a self, user: &'a str) -> impl Iterator<Item = &'a Workspace> + 'a {
        self.workspaces.iter().filter(move |w| w.members.iter().any(|m| m.user == user))
    }

    pub fn workspace_name(&self, ws: &str) -> String {
        self.workspace(ws).map(|w| w.name.clone()).unwrap_or_default()
    }

    /// Takes `user` out of workspace `ws` and its teams.
    pub fn remove_member(&mut self, ws: &str, user: &str) {
        if let Some(w) = self.workspaces.iter_mut().find(|w| w.id == ws) {
            w.members.retain(|m| m.user != user);
        }
        for t in self.teams.iter_mut().filter(|t| t.workspace_id == ws) {
            t.team.member_ids.retain(|m| m != user);
        }
    }

    pub fn out(&self, w: &Workspace, user: &str) -> WorkspaceOut {
        let role = self.role(&w.id, user).unwrap_or_default();
        WorkspaceOut { id: w.id.clone(), name: w.name.clone(), role, created_at: w.created_at.clone() }
    }

    /// `user`'s default workspace: the one they chose while still a member, else their first.
    pub fn default_of(&self, user: &str) -> Option<String> {
        let chosen = self.defaults.get(user).filter(|ws| self.role(ws, user).is_some()).cloned();
        chosen.or_else(|| self.mine(user).next().map(|w| w.id.clone()))
    }

    /// Appends an activity entry (ids count up from 1).
    pub fn log(&mut self, ws: &str, actor: &str, verb: &str, target_type: &str, target_id: &str, summary: String) {
        let id = self.activity.last().map_or(1, |a| a.id + 1);
        self.activity.push(ActivityEntry {
            id,
            workspace_id: ws.into(),
            actor_id: Some(actor.into()),
            verb: verb.into(),
            target_type: target_type.into(),
            target_id: target_id.into(),
            summary,
            created_at: now(),
        });
    }

    /// Removes a workspace with everything in it.
    pub fn drop_workspace(&mut self, ws: &str) {
        let nbs: Vec<String> = self.notebooks.iter().filter(|n| n.workspace_id == ws).map(|n| n.id.clone()).collect();
        for nb in nbs {
            self.remove_notebook(&nb);
        }
        self.workspaces.retain(|w| w.id != ws);
        self.activity.retain(|a| a.workspace_id != ws);
        self.defaults.retain(|_, d| d != ws);
    }
}

impl Service {
    /// Creates a workspace owned by `owner`.
    pub fn create_workspace(&mut self, owner: &str, name: &str) -> Result<String, CoreError> {
        let name = name.trim();
        if name.is_empty() {
            return Err(CoreError::invalid("A workspace needs a name"));
        }
        let id = self.new_id("ws");
        let members = vec![Member { user: owner.into(), role: "owner".into() }];
        self.notes.workspaces.push(Workspace { id: id.clone(), name: name.into(), created_at: now(), members });
        self.notes.log(&id, owner, "created", "workspace", &id, format!("created workspace {name}"));
        Ok(id)
    }

    /// Gives an account that never had one its first workspace.
    fn ensure_home(&mut self, user: &str) {
        if self.notes.homed.iter().any(|u| u == user) {
            return;
        }
        self.notes.homed.push(user.into());
        if self.notes.mine(user).next().is_none() {
            let first = self.account(user).map(|a| a.user.name.clone()).unwrap_or_default();
            let first = first.split_whitespace().next().unwrap_or("My").to_string();
            let _ = self.create_workspace(user, &format!("{first}'s notes"));
        }
    }
}

impl Core {
    /// The signed-in account (given its first workspace if it has none yet), or SignedOut.
    pub fn user(&self) -> Result<String, CoreError> {
        let me = self.me()?;
        crate::admin::count_call();
        self.with_service(|s| {
            s.ensure_home(&me);
            s.notes.last_user.clone_from(&me);
        });
        Ok(me)
    }

    /// Whose cached data this core shows: the session's account, or (with a store file, before a
    /// session) the account last signed in there.
    pub fn cache_user(&self) -> Option<String> {
        match self.user() {
            Ok(me) => Some(me),
            Err(_) if self.store.is_some() => Some(self.with_service(|s| s.notes.last_user.clone())).filter(|u| !u.is_empty()),
            Err(_) => None,
        }
    }

    /// The signed-in account when the service can be reached: Network while offline.
    pub fn online(&self) -> Result<String, CoreError> {
        if self.is_offline() {
            return Err(CoreError::Network("No connection to the server".into()));
        }
        self.user()
    }
}

/// Runs `f` on the service as the signed-in account.
pub fn with_me<R>(core: &Core, f: impl FnOnce(&mut Service, &str) -> Result<R, CoreError>) -> Result<R, CoreError> {
    let me = core.user()?;
    core.with_service(|s| f(s, &me))
}

pub fn workspaces_of(s: &Service, me: &str) -> Vec<WorkspaceOut> {
    s.notes.mine(me).map(|w| s.notes.out(w, me)).collect()
}

export!(fn uniffi_nv_core_fn_method_core_workspaces(core: &Core) -> RustBuffer {
    let me = core.online()?;
    Ok(ret(&core.with_service(|s| workspaces_of(s, &me))))
});

export!(fn uniffi_nv_core_fn_method_core_cached_workspaces(core: &Core) -> RustBuffer {
    let me = core.cache_user();
    Ok(ret(&me.map(|me| core.with_service(|s| workspaces_of(s, &me)))))
});

export!(fn uniffi_nv_core_fn_method_core_create_workspace(core: &Core, name: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let name = arg_str(name);
    Ok(ret_str(&core.with_service(|s| s.create_workspace(&me, &name))?))
});

export!(fn uniffi_nv_core_fn_method_core_rename_workspace(core: &Core, workspace_id: RustBuffer, name: RustBuffer) -> () {
    let me = core.online()?;
    let (ws, name) = (arg_str(workspace_id), arg_str(name).trim().to_string());
    core.with_service(|s| {
        s.notes.admin(&ws, &me)?;
        if name.is_empty() {
            return Err(CoreError::invalid("A workspace needs a name"));
        }
        let w = s.notes.workspaces.iter_mut().find(|w| w.id == ws).unwrap();
        let old = std::mem::replace(&mut w.name, name.clone());
        s.notes.log(&ws, &me, "renamed", "workspace", &ws, format!("renamed workspace {old} to {name}"));
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_delete_workspace(core: &Core, workspace_id: RustBuffer) -> () {
    let me = core.online()?;
    let ws = arg_str(workspace_id);
    core.with_service(|s| {
        if s.notes.member(&ws, &me)? != "owner" {
            return Err(CoreError::forbidden("Only the workspace's owner can delete it"));
        }
        s.notes.drop_workspace(&ws);
        crate::pages::drop_removed_pages(s);
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_leave_workspace(core: &Core, workspace_id: RustBuffer) -> () {
    let me = core.online()?;
    let ws = arg_str(workspace_id);
    core.with_service(|s| {
        if s.notes.member(&ws, &me)? == "owner" {
            return Err(CoreError::forbidden("The owner can't leave a workspace; delete it instead"));
        }
        s.notes.remove_member(&ws, &me);
        let w = s.notes.workspace(&ws).unwrap();
        let admins: Vec<String> = w.members.iter().filter(|m| is_admin(&m.role)).map(|m| m.user.clone()).collect();
        let (wname, who) = (w.name.clone(), s.account(&me).map(|a| a.user.name.clone()).unwrap_or_default());
        for a in admins {
            s.notify(&a, "member_left", &format!("{who} left {wname}"), "", Some(ws.clone()), Some(me.clone()));
        }
        s.notes.log(&ws, &me, "left", "workspace", &ws, "left the workspace".into());
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_set_default_workspace(core: &Core, workspace_id: RustBuffer) -> () {
    let me = core.online()?;
    let ws = arg_str(workspace_id);
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        s.notes.defaults.insert(me.clone(), ws);
        Ok(())
    })
});

export!(fn uniffi_nv_core_fn_method_core_activity(core: &Core, workspace_id: RustBuffer, limit: RustBuffer, before: RustBuffer) -> RustBuffer {
    let me = core.online()?;
    let ws = arg_str(workspace_id);
    let (limit, before): (Option<u32>, Option<i64>) = (crate::ffi::arg(limit), crate::ffi::arg(before));
    core.with_service(|s| {
        s.notes.member(&ws, &me)?;
        let list: Vec<ActivityEntry> = (s.notes.activity.iter().rev())
            .filter(|a| a.workspace_id == ws && before.map_or(true, |b| a.id < b))
            .take(limit.unwrap_or(50) as usize)
            .cloned()
            .collect();
        Ok(ret(&list))
    })
});

/// Milliseconds since the epoch of an ISO time (0 when unreadable).
pub fn ms_of(iso: &str) -> i64 {
    crate::store::parse_iso(iso).unwrap_or(0)
}

/// Days left of the 60 days the trash keeps an item, from `at` (ISO).
pub fn days_left(at: &str) -> u32 {
    let left = ms_of(at) + 60 * 86_400_000 - now_ms();
    (left.max(0) as f64 / 86_400_000f64).ceil() as u32
}
